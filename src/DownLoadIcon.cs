/*
 * Shows a theme's icon on this object's Image by loading it from an AssetBundle. StartDownload
 * first checks the shared LobbySceneManager.IconDic by icon name. A hit goes straight to SetImage;
 * a miss starts a download coroutine. Its callback loads the bundle from the downloaded bytes,
 * sets the sprite and stores the bundle so later icons of the same theme skip the download.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using EvleRio;
using TalviVan;

/// <summary>
/// 下载主题的Icon背景
/// </summary>
public class DownLoadIcon : MonoBehaviour {
    private AssetsDownloader downloader;
    private Image image;
    private Theme theme;

    public void StartDownload(Theme theme)
    {
        this.theme = theme;
        image = transform.GetComponent<Image>();

        if(isLoaded(theme)) {
            SetImage();
        }
        else
        {
            downloader = new AssetsDownloader();
            // The URL is the resource root plus "icons/" plus the icon name, and that same name is
            // both the dictionary key and the asset name inside the bundle.
            string path = GameConfig.GetResourcePath() + "icons/" + theme.GetIconName();
            StartCoroutine(downloader.Download(path, OnDownloaded));
        }

    }

    public void OnDownloaded(AssetsDownloader.Result result, UnityWebRequest www)
    {
        if (result == AssetsDownloader.Result.Succeed)
        {
            Debug.Log("当前下载的主题为：" + theme.GetIconName());
            AssetBundle bundle = AssetBundle.LoadFromMemory(www.downloadHandler.data);
            image.overrideSprite = bundle.LoadAsset<Sprite>(theme.GetIconName());
            image.sprite = bundle.LoadAsset<Sprite>(theme.GetIconName());
            // Storing the bundle here is what makes isLoaded return true for the next request with
            // this icon name.
            LobbySceneManager.IconDic.Add(theme.GetIconName(), bundle);
        }
        else
        {
            // On failure the image keeps its current sprite and nothing is cached, so a later
            // StartDownload tries the download again.
            Debug.LogError("Downloading fails!");
        }
    }

    public void SetImage() {
        image.overrideSprite = LobbySceneManager.IconDic[theme.GetIconName()].LoadAsset<Sprite>(theme.GetIconName());
        image.sprite = LobbySceneManager.IconDic[theme.GetIconName()].LoadAsset<Sprite>(theme.GetIconName());
    }

    /// <summary>
    /// Icon是否还在缓存中
    /// </summary>
    /// <param name="theme"></param>
    /// <returns></returns>
    private bool isLoaded(Theme theme) {
        Debug.Log("当前icon个数：" + LobbySceneManager.IconDic.Count + "     当前主题：" + theme.GetIconName() +
            "   字典中是否包含：" + (LobbySceneManager.IconDic.ContainsKey(theme.GetIconName())));
        return LobbySceneManager.IconDic.ContainsKey(theme.GetIconName());
    }
}
