/*
 * Error popup for a failed spin. Retry only closes it, and the other button loads the
 * "Loading_lobby" scene. Open copies the text passed to SetErrorMessage into the "writting_text"
 * label, but only outside production, so the message must be set before Open. OpenDisplay creates
 * the popup from its prefab through BasePop's OpenAndDisplay.
 */
using EvleRio;
using TalviVan;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpinErrorPop : BasePop
{
    Button retry;
    Button try_new_btn;

    Text write_text;
    string error_message;

    private void Awake()
    {
        retry = TranformHelper.FindTransformWithName(transform, "retry_btn").GetComponent<Button>();
        retry.onClick.AddListener(() =>
        {
            BaseSoundPlayer.Instance.PlayButtonClick();
            OnRetryButtonClick();
        });
        try_new_btn = TranformHelper.FindTransformWithName(transform, "play_new_btn").GetComponent<Button>();
        try_new_btn.onClick.AddListener(() =>
        {
            BaseSoundPlayer.Instance.PlayButtonClick();
            OnTryNewButtonClick();
        });
        

        write_text= TranformHelper.FindTransformWithName(transform, "writting_text").GetComponent<Text>();
    }

    public void SetErrorMessage(string msg)
    {
        error_message = msg;
    }

    /// <summary>
    /// The popPlay argument is ignored, and the base Open always receives true.
    /// </summary>
    public override void Open(bool popPlay = true)
    {
        if (!ServerHelper.IsProduction())
        {
            if (!string.IsNullOrEmpty(error_message))
            {
                write_text.text = error_message;
            }
        }
        base.Open(true);
    }

    void OnTryNewButtonClick()
    {
        SceneManager.LoadScene("Loading_lobby");
    }

    void OnRetryButtonClick()
    {
        Close();
    }

    protected override string GetOpenSound()
    {
        return "sounds/error_system_error";
    }

    /// <summary>
    /// This does not call the base Close. It hides the mask and destroys the parent object, which
    /// removes the whole container.
    /// </summary>
    public override void Close()
    {
        mask.SetActive(false);
        Destroy(transform.parent.gameObject);
    }

    protected override string GetCloseSound()
    {
        return null;
    }

    public static T OpenDisplay<T>(bool bOpen = true) where T : BasePop
    {
        return OpenAndDisplay<T>("prefabs/fab_spin_error_pop", bOpen, true);
    }
}
