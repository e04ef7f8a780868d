/*
 * Copies the theme list, inserting an empty small placeholder after a small icon when the running
 * small count is odd and the next icon is not small, so small icons pair up; small, small, small,
 * big gains one after the third.
 */
using EvleRio;
using System.Collections.Generic;

namespace TalviVan {
	class ThemeUtils {
		public ThemeUtils () {
		}

		public static List<Theme> ValidateThemes (List<Theme> themeList) {
			List<Theme> result = new List<Theme> ();
			int smallCount = 0;
			for (int i = 0; i < themeList.Count; i++) {
				result.Add (themeList[i]);
				if (themeList[i].IconType == "small") {
					smallCount++;
					if (smallCount % 2 == 1 && i + 1 < themeList.Count && themeList[i + 1].IconType != "small") {
						smallCount++;
						result.Add (new Theme (LobbySceneBase.Empty_ID, "NullTheme", null, 0, "small", null, null, 1, null));
					}
				}
			}
			return result;
		}
	}
}
