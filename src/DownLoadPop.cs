/*
 * Downloads an APK and shows its progress in a fill image, then asks the platform helper to
 * install the file once the download reports it has finished. Start connects VersionUpdater's
 * progress callback to ProcessUpdate before it starts the asynchronous download.
 */
using CalneTia;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

public class DownLoadPop : BasePop
{

    private Image process;
    private VersionUpdater versionUpdater;

    // Use this for initialization
    void Start () {
        versionUpdater = gameObject.AddComponent<VersionUpdater>();
        versionUpdater.progressCallback = ProcessUpdate;
        Debug.Log("路径：" + Application.persistentDataPath);
        // The file goes into a fixed external storage directory. The install path in ProcessUpdate
        // is rebuilt from the same directory and name, so both must change together.
        versionUpdater.DownloadApkAsync(EvleRio.GameConfig.apk_path, null, "/storage/emulated/0/", EvleRio.GameConfig.apk_name);
        process = TranformHelper.FindRectTransformWithName(transform, "process").GetComponent<Image>();
    }

    public void ProcessUpdate(long curr, long length, float rate, VersionUpdater.DownloadState state)
    {
        if(state == VersionUpdater.DownloadState.ACTIVE)
        {
            // The fill is bytes received divided by total bytes. For example, 3,000,000 of
            // 12,000,000 gives 0.25.
            process.fillAmount = (float)curr / (float)length;
        }
        else if(state == VersionUpdater.DownloadState.FAILED)
        {
            Debug.Log("APK DOWN LOAD FAILED ！");
        }
        else if (state == VersionUpdater.DownloadState.FINISHED)
        {
            Debug.Log("APK DOWN LOAD FINISHED ！");

            PlatformHelper.GetPlatformHelper().InstallApk("/storage/emulated/0/" + EvleRio.GameConfig.apk_name);

        }
    }
}
