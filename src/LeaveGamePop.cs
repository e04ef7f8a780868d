/*
 * Exit confirmation popup: leaving quits the application, while staying plays the dialog close
 * sound and closes the popup. Both buttons play the click sound first. The handlers are bound in
 * Start, so the prefab must contain objects named "leave_btn" and "stay_btn".
 */
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

public class LeaveGamePop : BasePop
{

    private Button leave_btn;
    private Button stay_btn;

    // Use this for initialization
    void Start()
    {
        BaseSoundPlayer.Instance.PlayDailogOpen();

        leave_btn = TranformHelper.FindTransformWithName(transform, "leave_btn").GetComponent<Button>();
        stay_btn = TranformHelper.FindTransformWithName(transform, "stay_btn").GetComponent<Button>();

        leave_btn.onClick.AddListener(() =>
        {
            BaseSoundPlayer.Instance.PlayButtonClick();

            OnLeaveButtonClick();
        });

        stay_btn.onClick.AddListener(() =>
        {

            BaseSoundPlayer.Instance.PlayButtonClick();

            OnStayButtonClick();
        });
    }

    void OnStayButtonClick()
    {
        BaseSoundPlayer.Instance.PlayDailogClose();

        Close();
    }

    void OnLeaveButtonClick()
    {
        Application.Quit();
    }
}
