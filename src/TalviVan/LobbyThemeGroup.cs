/*
 * Builds one lobby column. SetGroup must come first. InitIcon then makes one icon for each theme
 * from the prefab tables and places it. Playable themes get their image, a download badge when
 * their resources are missing, and a ThemeListBtnManager. Icon images come from the lobby bundle
 * first, then the icon bundle, and otherwise from a DownLoadIcon download.
 */
using System.Collections.Generic;
using EvleRio;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    /// <summary>
    /// One column of the lobby's icon list: the icons of a ThemeGroup, two small ones stacked, the
    /// lightning-link pair side by side, otherwise one.
    /// </summary>
    public class LobbyThemeGroup : MonoBehaviour
    {
        public ThemeGroup group { get; private set; }

        public void SetGroup(ThemeGroup group)
        {
            this.group = group;
        }

        /// <summary>
        /// Each table is keyed by the icon type (small, middle, big).
        /// </summary>
        public void InitIcon(Dictionary<string, GameObject> iconPrefabs, Dictionary<string, GameObject> downLoadPrefabs,
            Dictionary<string, GameObject> comingSoonPrefabs, int sperator_width)
        {
            for (int i = 0; i < group.themes.Count; i++)
            {
                Theme theme = group.themes[i];
                bool comingSoon = theme.Coming == 1;
                // The tables are indexed directly, so an IconType missing from the chosen table
                // throws KeyNotFoundException.
                GameObject icon = Instantiate(comingSoon ? comingSoonPrefabs[theme.IconType] : iconPrefabs[theme.IconType], transform, false);
                icon.name = theme.GetThemeName();
                icon.GetComponent<RectTransform>().anchoredPosition = GetIconPosition(i, sperator_width);
                // Coming-soon icons stop here, with no image, badge or button.
                if (comingSoon)
                {
                    continue;
                }
                SetIconImage(icon, theme);
                DownLoadTheme downLoad = null;
                if (!theme.IsResourceReady())
                {
                    GameObject badge = Instantiate(downLoadPrefabs[theme.IconType], icon.transform, false);
                    downLoad = badge.AddComponent<DownLoadTheme>();
                    downLoad.SetTheme(theme);
                }
                // downLoad stays null for a theme whose resources are ready.
                icon.AddComponent<ThemeListBtnManager>().SetTheme(theme, downLoad);
            }
        }

        private Vector2 GetIconPosition(int index, int sperator_width)
        {
            if (group.themes.Count < 2)
            {
                return Vector2.zero;
            }
            // Only index 0 goes to the negative side; every later icon shares the positive place,
            // so the layout covers at most two icons.
            float side = index == 0 ? -1f : 1f;
            if (group.type == ThemeGroupType.LIGHTNING_LINK)
            {
                return new Vector2(side * (ThemeGroup.MIDDLE_WIDTH + sperator_width) / 2f, 0f);
            }
            // Stacked icons sit half a slot apart: with SMALL_WIDTH 200 and a separator of 20,
            // index 0 sits 110 above the centre and index 1 sits 110 below.
            return new Vector2(0f, -side * (ThemeGroup.SMALL_WIDTH + sperator_width) / 2f);
        }

        private void SetIconImage(GameObject icon, Theme theme)
        {
            Image image = icon.GetComponent<Image>();
            if (theme.IsIconReady())
            {
                image.overrideSprite = LobbyResourcesLoader.BaseResourcesLoader.GetSprite(theme.GetIconName());
            }
            else if (LobbyResourcesLoader.IconLoader.Contains(theme.GetIconName()))
            {
                image.overrideSprite = LobbyResourcesLoader.IconLoader.GetSprite(theme.GetIconName());
            }
            else
            {
                icon.AddComponent<DownLoadIcon>().StartDownload(theme);
            }
        }
    }
}
