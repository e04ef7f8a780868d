/*
 * Optional update prompt that also shows a coin amount from UpdateInfo. OpenNeedUpdate creates the
 * prefab under the shared canvas and opens it. Start then binds the buttons and fills in the coin
 * text. Both buttons close the popup, and the update button first calls the platform helper's
 * CommentApp.
 */
using TalviVan;
using System;
using UnityEngine;
using UnityEngine.UI;

public class NeedUpdatePop : BasePop
{

    private Button nextTime_btn;
    private Button update_btn;

    // Use this for initialization
    void Start()
    {
        BaseSoundPlayer.Instance.PlayDailogOpen();
        nextTime_btn = TranformHelper.FindTransformWithName(transform, "close_btn").GetComponent<Button>();
        update_btn = TranformHelper.FindTransformWithName(transform, "update_btn").GetComponent<Button>();

        nextTime_btn.onClick.AddListener(() =>
        {
            OnRemindButtonClick();
        });

        update_btn.onClick.AddListener(() =>
        {
            OnUpdateClick(update_btn);
        });
        // The format "{0:0,0}" groups thousands, so 1234567 becomes "1,234,567". A value of 0
        // fills both placeholders and shows as "00".
        TranformHelper.FindTransformWithName(transform, "coins").GetComponent<Text>().text = string.Format("{0:0,0}", TalviVan.UpdateInfo.GetInstance().show_coins);
    }
    /// <summary>
    /// Exceptions are only logged, and the caller gets no sign of whether the popup opened.
    /// </summary>
    public static void OpenNeedUpdate()
    {
        try
        {
            if (GameManager.Instance.systemParent == null)
            {
                GameManager.Instance.systemParent = GameObject.Instantiate(GameManager.Instance.canvas);
            }
            GameObject go = GameObject.Instantiate(Resources.Load("prefabs/fab_need_update") as GameObject, GameManager.Instance.systemParent.transform, false);
            NeedUpdatePop pop = go.AddComponent<NeedUpdatePop>();

            pop.Open();
        }catch(Exception e)
        {
            Debug.LogError(e);
        }
    }
    void OnUpdateClick(Button updateBtn)
    {
        // The button is disabled so that it cannot be pressed again while the popup is closing in
        // the same call.
        updateBtn.interactable = false;
        PlatformHelper.GetPlatformHelper().CommentApp();
        BaseSoundPlayer.Instance.PlayDailogClose();
        Close();
    }

    void OnRemindButtonClick()
    {
        BaseSoundPlayer.Instance.PlayDailogClose();
        Close();
    }
}
