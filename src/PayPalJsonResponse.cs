using System.Collections.Generic;

/// <summary>
/// PayPal's answer to the access-token request.
/// </summary>
[System.Serializable]
public class PayPalGetAccessTokenJsonResponse
{
    public string access_token;
}

/// <summary>
/// PayPal's answer to creating a payment: its id and links, the second of which is the approval page.
/// </summary>
[System.Serializable]
public class PayPalCreatePaymentJsonResponse
{
    public string id;
    public List<Link> links;

    [System.Serializable]
    public class Link
    {
        public string href;
    }
}

/// <summary>
/// PayPal's answer to showing a payment: whether the payer approved it, and who the payer is.
/// </summary>
[System.Serializable]
public class PayPalShowPaymentJsonResponse
{
    public Payer payer;

    [System.Serializable]
    public class Payer
    {
        public string status;
        public PayerInfo payer_info;
    }

    [System.Serializable]
    public class PayerInfo
    {
        public string payer_id;
    }
}

/// <summary>
/// PayPal's answer to executing a payment.
/// </summary>
[System.Serializable]
public class PayPalExecutePaymentJsonResponse
{
}
