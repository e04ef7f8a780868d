/*
 * Update prompt with two buttons whose behaviour depends on a force flag. OpenForceUpdate builds
 * the prefab under the shared canvas, sets the flag, writes the title and opens the popup. Start
 * runs later and binds the buttons. When forced, the title is a fixed message and the dismiss
 * button quits the application. Otherwise the title comes from UpdateInfo and dismissing only
 * closes the popup. The update button calls the platform helper's CommentApp and then closes.
 */
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

public class ForceUpdatePop : BasePop
{

    private Button nextTime_btn;
    private Button update_btn;
    private bool Force;

    // Use this for initialization
    void Start()
    {
        BaseSoundPlayer.Instance.PlayDailogOpen();
        // The object named "close_btn" serves as the "next time" button.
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
    }

    /// <summary>
    /// Unlike BasePop.OpenAndDisplay, this does not reactivate an existing systemParent. It returns
    /// the created GameObject, or null after a logged exception, in which case the instance has
    /// been destroyed.
    /// </summary>
    public static GameObject OpenForceUpdate(bool force)
    {
        GameObject go = null;

        try
        {
            if (GameManager.Instance.systemParent == null)
            {
                GameManager.Instance.systemParent = GameObject.Instantiate(GameManager.Instance.canvas);
            }

            go = GameObject.Instantiate(Resources.Load("prefabs/fab_force_update") as GameObject, GameManager.Instance.systemParent.transform, false);

            ForceUpdatePop pop = go.AddComponent<ForceUpdatePop>();

            // IsForce must be called before SetDescription, because the title text is chosen from
            // Force.
            pop.IsForce(force);
            pop.SetDescription();

            pop.Open();
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);

            if (go != null)
            {
                GameObject.Destroy(go);
                go = null;
            }
        }

        return go;

    }

    public void SetDescription()
    {
        if (Force)
        {
            TranformHelper.FindTransformWithName(transform, "title_text").GetComponent<Text>().text = "Please update app to continue.";
        }
        else
        {
            TranformHelper.FindTransformWithName(transform, "title_text").GetComponent<Text>().text = TalviVan.UpdateInfo.GetInstance().description;
        }
    }

    public void IsForce(bool force)
    {
        Force = force;
    }

    void OnUpdateClick(Button updateBtn)
    {
        updateBtn.interactable = false;
        PlatformHelper.GetPlatformHelper().CommentApp();
        updateBtn.interactable = true;
        BaseSoundPlayer.Instance.PlayDailogClose();
        Close();
    }

    void OnRemindButtonClick()
    {
        BaseSoundPlayer.Instance.PlayDailogClose();

        // In forced mode the only choices are to update or to quit.
        if (Force)
        {
            Application.Quit();
        }

        else
        {
            Close();
        }
    }
}
