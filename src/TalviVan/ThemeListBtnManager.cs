using EvleRio;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    /// <summary>
    /// A theme icon's button in the lobby: it enters the theme, or first downloads it.
    /// </summary>
    public class ThemeListBtnManager : MonoBehaviour
    {
        /// <summary>
        /// The theme being entered; ThemeManager.EnterTheme sets it.
        /// </summary>
        public static Theme theme;

        private Theme iconTheme;
        private DownLoadTheme downLoad;

        /// <summary>
        /// downLoad is the icon's download badge, or null when the theme is in the local cache.
        /// </summary>
        public void SetTheme(Theme iconTheme, DownLoadTheme downLoad)
        {
            this.iconTheme = iconTheme;
            this.downLoad = downLoad;
        }

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            BaseSoundPlayer.Instance.PlayButtonClick();
            if (UserData.user.GetUserLevel() < iconTheme.UnlockLevel)
            {
                PlatformHelper.GetPlatformHelper().Toast("Unlocks at level " + iconTheme.UnlockLevel);
                return;
            }
            if (!iconTheme.IsResourceReady())
            {
                // The badge turns the button back on when the download is done.
                GetComponent<Button>().enabled = false;
                downLoad.StartDownload();
                return;
            }
            ThemeManager.GetInstance().EnterTheme(iconTheme, ThemeManager.EnterThemeType.LobbyButton);
        }
    }
}
