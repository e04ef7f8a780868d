/*
 * Drives a theme's download button. Start finds the download icon and progress bar and shows only
 * the icon. StartDownload swaps the icon for the bar and runs the downloader coroutine, and Update
 * mirrors the downloader's percentage while the bar is active. OnDownloaded hides the bar's parent
 * on success or restores the icon state on failure. SetTheme must be called before StartDownload,
 * and Start must have run so the downloader exists.
 */
using EvleRio;
using TalviVan;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 下载主题类
/// </summary>
public class DownLoadTheme : MonoBehaviour
{
    public GameObject downLoadImage;//下载按钮
    private Theme theme;
    private AssetsDownloader downloader;//下载主题的对象
    public GameProcess process;//进度条
    public void SetTheme(Theme theme)
    {
        this.theme = theme;
    }

    private void Start()
    {
        downLoadImage = TranformHelper.FindTransformWithName(transform, "DownLoadImage").gameObject;
        process = TranformHelper.FindTransformWithName(transform, "DownLoadProcessBg").GetComponent<GameProcess>();
        // A fill of 1 is the empty-progress state here, because Update sets the fill to one minus
        // the downloaded fraction.
        process.process_Bar.fillAmount = 1;
        Transform Bg = TranformHelper.FindTransformWithName(transform, "DownLoadProcess").transform;
        // Alpha 0 makes the DownLoadProcess image invisible without deactivating its object.
        Bg.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        downLoadImage.gameObject.SetActive(true);
        process.gameObject.SetActive(false);
        downloader = new AssetsDownloader();
    }

    public void StartDownload()
    {
        StartCoroutine(downloader.Download(theme, OnDownloaded));
        downLoadImage.gameObject.SetActive(false);
        process.gameObject.SetActive(true);
    }

    public void OnDownloaded(AssetsDownloader.Result result, UnityWebRequest www)
    {
        if (result == AssetsDownloader.Result.Succeed)
        {
            PlatformHelper.GetPlatformHelper().Toast("Downloaded!");
            BaseSoundPlayer.Instance.PlayDownLoadFinished();
            // The parent Button is re-enabled on both outcomes.
            transform.parent.GetComponent<Button>().enabled = true;
            process.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            // Resetting the fill and the icon/bar visibility returns the widget to the state Start
            // set up, so the user can retry.
            process.process_Bar.fillAmount = 1;
            downLoadImage.gameObject.SetActive(true);
            process.gameObject.SetActive(false);
            transform.parent.GetComponent<Button>().enabled = true;
            PlatformHelper.GetPlatformHelper().Toast("Downloading fails, Please check your network!");
        }
    }

    private void Update()
    {
        if (process.gameObject.activeInHierarchy)
        {
            // For example, 0.3 downloaded gives a fill of 0.7 and the text "30%"; the int cast
            // truncates, so 0.999 shows "99%".
            process.process_Bar.fillAmount = 1 - downloader.GetDownLoadPercentage();
            process.process_Text.text = ((int)(downloader.GetDownLoadPercentage() * 100)).ToString() + "%";
        }
    }
}
