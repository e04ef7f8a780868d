/*
 * Runs a PayPal checkout from inside the game as a Unity component. Start fetches an OAuth token,
 * InitiatePurchase builds and posts a create-payment request, OpenURL shows the approval page, and
 * PayResponse polls the payment every 3 seconds until the payer is VERIFIED. It then reports the
 * purchase to the game server, whose reply reaches PayPalPurchaseResponse to credit coins. The
 * token, the payment response and the current item and purchase type are shared fields, so a
 * purchase needs the token call to have finished first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PritaTra;
using System.Text;
using EvleRio;

public class PayPal : MonoBehaviour
{

    public const string clientID = "YOUR_PAYPAL_CLIENT_ID";
    public const string Secret = "YOUR_PAYPAL_SECRET";

    public PayPalGetAccessTokenJsonResponse _tokenResponse;
    public PayPalCreatePaymentJsonResponse _paymentResponse;
    public PayPalShowPaymentJsonResponse _showpaymentResponse;
    public PayPalExecutePaymentJsonResponse _excutepaymentResponse;

    public enum PayPalEndpoint { SANDBOX, LIVE };
    public PayPalEndpoint payPalEndpoint;

	public enum ListenerState { NOT_STARTED, LISTENING, VERIFIED, SUCCESS, FAILURE };
    /// <summary>
    /// Set by Awake, so the last component to wake becomes the instance the coroutines read the
    /// token from.
    /// </summary>
    private static PayPal _instance;

    /// <summary>
    /// Becomes true only after a token response parses; nothing here sets it back to false.
    /// </summary>
    private bool isConnected;
    /// <summary>
    /// Stored with item_id so PayResponse can report them to the server later; a new
    /// InitiatePurchase overwrites both.
    /// </summary>
    private string purchaseType;
    private int item_id;
    /// <summary>
    /// Implemented by a browser-side plugin linked into the WebGL build; OpenURL calls it only on
    /// WebGLPlayer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern void openWindow(string url);
    public static PayPal Instance
    {
        get
        {
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    void Awake()
    {
        _instance = this;
    }
    public bool GetConnectedState()
    {
        return isConnected;
    }

    public bool IsUsingSandbox()
    {
        return payPalEndpoint == PayPalEndpoint.SANDBOX;
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(GetAccessToken());//获取token
    }
    IEnumerator GetAccessToken()
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Accept", "application/json");
        headers.Add("Accept-Language", "en_US");
        // Basic authentication of the client credentials: Base64 of the ASCII text id, colon,
        // secret.
        headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(clientID + ":" + Secret)));
        WWWForm postData = new WWWForm();
        // Asks the OAuth2 token endpoint for a client-credentials token.
        postData.AddField("grant_type", "client_credentials");

        string endpointURL = IsUsingSandbox() ? "https://api.sandbox.paypal.com/v1/oauth2/token" : "https://api.paypal.com/v1/oauth2/token";

        // Passing form data makes this a POST; the endpoint follows IsUsingSandbox.
        WWW www = new WWW(endpointURL, postData.data, headers);
        Debug.Log("Making call to: " + endpointURL);

        yield return www;

        if (www.error == null)
        {
            Debug.Log("WWW Ok!");

            _tokenResponse = JsonUtility.FromJson<PayPalGetAccessTokenJsonResponse>(www.text);
            Debug.Log("parsed response");
            isConnected = true;
        }
        else
        {
            Debug.LogError("WWW Error: " + www.error);

            // On failure the error body is parsed into PayPalErrorJsonResponse only for logging,
            // and no retry is made.
            PayPalErrorJsonResponse _error = JsonUtility.FromJson<PayPalErrorJsonResponse>(www.text);
            Debug.LogError("parsed failed" + _error.ToString());
        }
    }

    public void InitiatePurchase(int item_id, string purchaseType, string purchaseSkuId, double purchasePrice)
    {
        this.purchaseType = purchaseType;
        this.item_id = item_id;
        PayPalCreatePaymentJsonRequest request = CreateRequest(purchaseType, purchaseSkuId, purchasePrice);
        string json = JsonUtility.ToJson(request);
        Debug.Log("requeat json:" + json);
        // The JSON is sent as a raw UTF-8 body, matching the application/json header set in
        // MakepaymentRequest.
        byte[] formData = System.Text.Encoding.UTF8.GetBytes(json);
        StartCoroutine(MakepaymentRequest(formData));
    }

    private PayPalCreatePaymentJsonRequest CreateRequest(string purchaseType, string purchaseSkuId, double purchasePrice)
    {
        // Starts from the JSON template in Resources at Misc/CreatePaymentRequestBody, so intent,
        // payer, redirect URLs and quantity come from it; the template must hold at least one
        // transaction with at least one item.
        PayPalCreatePaymentJsonRequest request = JsonUtility.FromJson<PayPalCreatePaymentJsonRequest>((Resources.Load("Misc/CreatePaymentRequestBody") as TextAsset).text);
        // The same price fills the total and the single item price, e.g. 4.99 becomes "4.99" in
        // both.
        request.transactions[0].amount.total = purchasePrice.ToString();
        request.transactions[0].amount.currency = "USD";
        request.transactions[0].description = "pay for zenrelia";
        // A fresh GUID per call gives every attempt its own invoice number.
        request.transactions[0].invoice_number = System.Guid.NewGuid().ToString();
        request.transactions[0].item_list.items[0].name = purchaseSkuId;
        request.transactions[0].item_list.items[0].description = purchaseType;
        request.transactions[0].item_list.items[0].price = purchasePrice.ToString();
        request.transactions[0].item_list.items[0].currency = "USD";
        return request;
    }

    IEnumerator MakepaymentRequest(byte[] formData)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        // Reads the token through Instance, so GetAccessToken must have finished on that instance
        // before a purchase.
        headers.Add("Authorization", "Bearer " + Instance._tokenResponse.access_token);

        string endpointURL = IsUsingSandbox() ? "https://api.sandbox.paypal.com/v1/payments/payment" : "https://api.paypal.com/v1/payments/payment";

        WWW www = new WWW(endpointURL, formData, headers);
        Debug.Log("Making call to: " + endpointURL);

        yield return www;

        if (www.error == null)
        {
            Debug.Log("WWW Ok! Full Text: " + www.text);

            // The payment id saved here is what PayResponse later polls.
            _paymentResponse = JsonUtility.FromJson<PayPalCreatePaymentJsonResponse>(www.text);
            Debug.Log("parsed response successed");
            OpenURL();
        }
        else
        {
            Debug.LogError("WWW Error: " + www.error);

            PayPalErrorJsonResponse _error = JsonUtility.FromJson<PayPalErrorJsonResponse>(www.text);
            Debug.LogError("parsed failed" + _error.ToString());
        }
    }

    void OpenURL()
    {
        if (Application.platform.Equals(RuntimePlatform.WebGLPlayer))
        {
            // Uses the second link of the create-payment response as the page for the player to
            // approve the payment.
            openWindow(_paymentResponse.links[1].href);
        }
        else
        {
            Application.OpenURL(_paymentResponse.links[1].href);
        }
        // Polling begins at once, while the player is still on the approval page.
        StartCoroutine(PayResponse());   
    }
    /// <summary>
    /// 查询支付结果
    /// </summary>
    /// <returns></returns>
    IEnumerator PayResponse()
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        headers.Add("Authorization", "Bearer " + Instance._tokenResponse.access_token);
        string baseEndpointURL = IsUsingSandbox() ? "https://api.sandbox.paypal.com/v1/payments/payment/" : "https://api.paypal.com/v1/payments/payment/";
        string endpointURL = baseEndpointURL + _paymentResponse.id;

        // Null post data makes this a GET of the payment details.
        WWW www = new WWW(endpointURL, null, headers);
        Debug.Log("Making call to: " + endpointURL);

        yield return www;

        if (www.error == null)
        {
            Debug.Log("WWW Ok! Full Text: " + www.text);

            _showpaymentResponse = JsonUtility.FromJson<PayPalShowPaymentJsonResponse>(www.text);
            Debug.Log("parsed response successed");
            switch (_showpaymentResponse.payer.status)
            {
                case "VERIFIED":
                    // Sends the item, purchase type, token, payer id and payment id to the game
                    // server; the reply is routed by method name through SendMessage to
                    // PayPalPurchaseResponse on this GameObject.
                    EvviRex.MessageSender.getInstance().PayPalPurchase(item_id, purchaseType, Instance._tokenResponse.access_token, _showpaymentResponse.payer.payer_info.payer_id,
                         _paymentResponse.id, (message) =>
                         {
                             SendMessage(new EvviRex.MessageCallback(PayPalPurchaseResponse).Method.Name, message);
                         });
                    break;
                default:
                    // Any other status waits 3 seconds and starts a new poll coroutine, with no
                    // limit on attempts; a request error ends the polling.
                    yield return new WaitForSeconds(3.0f);
                    StartCoroutine(PayResponse());
                    break;
            }
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);

            PayPalErrorJsonResponse _error = JsonUtility.FromJson<PayPalErrorJsonResponse>(www.text);
            Debug.LogError("parsed failed" + _error.ToString());
        }
    }

    private void PayPalPurchaseResponse(EvviRex.ReceiveMessage message)
    {
        // Code 0 is treated as a confirmed purchase; any other code only shows a toast.
        if (message.Code == 0)
        {
            PlatformHelper.GetPlatformHelper().Toast("Purchase Succeeded");
            UserData.user.AddPaymentCount();
            // Clears the stored purchase_evidence entry once the server has confirmed the
            // purchase.
            PlayerPrefs.DeleteKey("purchase_evidence");//购买成功后删除即可
            TalviVan.BaseSoundPlayer.Instance.PlayBuySucceed();
            string purchasetype = JsonUtil.GetString(message.Data, "purchase_type");
            if (purchasetype == "promotion" && PromotionCtrl.Instance != null)
            {
                // Failures in the promotion counter are logged so that closing the promotion and
                // crediting coins still happen.
                try
				{
					ProductPromotion.GetInstance().currentPromotion.Increase();
				}
				catch(System.Exception e)
				{
					Debug.LogException(e);
				}
                PromotionCtrl.Instance.OnCloseButtonClick();
            }
            if (purchasetype == "pig" && Pig_Bank.Instance != null)
            {
                Pig_Bank.Instance.PigBankCoin();
            }
            // A reply without coins credits 0.
            long coins = JsonUtil.GetLong(message.Data, "coins", 0);
            // Looks the counter up by object name each time, and adds the AddUserCoins component
            // if the object lacks one.
            GameObject chips_text = GameObject.Find("chips_text");
            TalviVan.AddUserCoins action = chips_text.GetComponent<TalviVan.AddUserCoins>();
            if (action == null)
            {
                action = chips_text.AddComponent<TalviVan.AddUserCoins>();
            }
            action.AddCoins(coins, 2f, 0f);

        }
        else
        {
            PlatformHelper.GetPlatformHelper().Toast("Network unstable! Trying to verify the purchase again");
        }
    }

    /// <summary>
    /// Saves the current Unix time and increments Buy_Count, which reads 0 when missing, so the
    /// first call stores 1.
    /// </summary>
    private void Increase()
    {
        PlayerPrefs.SetString("Last_Buy_Time", TimeUtils.GetCurrentTimeUnix().ToString());
        PlayerPrefs.SetInt("Buy_Count", PlayerPrefs.GetInt("Buy_Count", 0) + 1);
    }
}

/// <summary>
/// Field names match the JSON keys because JsonUtility maps by name and needs the Serializable
/// attribute.
/// </summary>
[System.Serializable]
public class PayPalCreatePaymentJsonRequest
{
    public string intent;
    public Payer payer;
    public List<Transaction> transactions;
    public RedirectUrls redirect_urls;

    [System.Serializable]
    public class Payer
    {
        public string payment_method;
    }

    [System.Serializable]
    public class Transaction
    {
        public Amount amount;
        public ItemList item_list;
        public string description;
        public string invoice_number;
    }
    [System.Serializable]
    public class Amount
    {
        public string total;
        public string currency;
    }
    [System.Serializable]
    public class Item
    {
        public string name;
        public string description;
        public string quantity;
        public string price;
        public string currency;
    }
    [System.Serializable]
    public class ItemList
    {
        public List<Item> items;
    }

    [System.Serializable]
    public class RedirectUrls
    {
        public string return_url;
        public string cancel_url;
    }
}

[System.Serializable]
public class PayPalErrorJsonResponse
{
    public string name;
    public string message;
    public string information_link;
    public string debug_id;
    public List<Detail> details;
    [System.Serializable]
    public class Detail
    {
        public string field;
        public string issue;
        public override string ToString()
        {
            string str = "\nfield : " + field + " issue : " + issue;
            return str;
        }
    }

    /// <summary>
    /// Appends the four top-level fields, then one line per detail entry.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(string.Format("\nname:{0},message:{1},information_link:{2},debug_id:{3}", name, message, information_link, debug_id));
        foreach (Detail det in details)
        {
            sb.Append("\n" + det.ToString());
        }
        return sb.ToString();
    }
}
/// <summary>
/// Holds the payer id that a payment-execution request body carries.
/// </summary>
[System.Serializable]
public class PayPalExecutePaymentJsonRequest
{
    public string payer_id;
}
