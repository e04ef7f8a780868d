/*
 * Handles an ad button: a click checks that an ad is ready, shows a loading spinner and sends an
 * Advertise request to the server. The reply comes back through Unity SendMessage to
 * AdplayResponse, which plays the ad if one is still ready. Callback then runs on the main thread
 * and opens a reward dialog for RewardCoins when the result is "true". The 100000 default is
 * replaced by the game config's ad_reward when that value is non-zero.
 */
using UnityEngine;
using UnityEngine.UI;
using EvleRio;
using EvviRex;
using TalviVan;
using PritaTra;

using Common;

public class AdPlayerScript : MonoBehaviour
{
    /// <summary>
    /// Stays 100000 when gameConf is missing or its ad_reward is 0; Start is the only place that
    /// changes it.
    /// </summary>
    long RewardCoins = 100000;

    void Start()
    {
        Button tempButton = GetComponent<Button>();
        tempButton.onClick.AddListener(() => OnClickAdButton());
        if (UserData.gameConf == null)
        {
            Debug.LogError("AdPlayerScript.Start.UserData.gameConf == null");
        }
        else if (UserData.gameConf.ad_reward != 0)
        {
            RewardCoins = UserData.gameConf.ad_reward;
        }
    }

    public void ClickButton()
    {
        OnClickAdButton();
    }
    private void OnClickAdButton()
    {
        Debug.Log("OnClickAdButton");
        BaseSoundPlayer.Instance.PlayButtonClick();

        if(!AdvertisePlayer.GetInstance().IsReady())
        {
            PlatformHelper.GetPlatformHelper().Toast("No advertisements to play");
            return;
        }

        LoadingImage.Open();
        MessageSender.getInstance().Advertise(delegate (ReceiveMessage message)
        {
            // The MessageCallback delegate only supplies the name "AdplayResponse", so SendMessage
            // calls that method on this object.
            SendMessage(new MessageCallback(AdplayResponse).Method.Name, message);
        });
    }

    private void AdplayResponse(ReceiveMessage message)
    {
        if (LoadingImage.Instance != null)
        {
            LoadingImage.Instance.Close();
        }
        // Any non-zero code ends here with only the spinner closed, so the ad does not play.
        if (message.Code == 0)
        {
            if(AdvertisePlayer.GetInstance().IsReady())
            {
                // Passes this object's name and the method name "Callback"; Callback reads the
                // outcome as a string.
                AdvertisePlayer.GetInstance().Play(gameObject.name, "Callback");
            }
            else
            {
                PlatformHelper.GetPlatformHelper().Toast("No advertisements to play");
            }
        }
    }

    private void Callback(string result)
    {
        // Work that uses Unity, such as StartCoroutine and closing the spinner, is handed to the
        // main thread here.
        Common.MonoSingleton<ThreadCrossHelper>.Instance.ExecuteOnMainThread(() =>
        {
            // Only the exact string "true" grants the reward; the spinner is closed whatever the
            // result.
            if (result == "true")
            {
                StartCoroutine(MonoSingleton<RewardPop>.Instance.OpenRewardDialog("ad", RewardCoins));
            }
            if (LoadingImage.Instance != null)
            {
                LoadingImage.Instance.Close();
            }
        });
    }
}
