/*
 * Loads one theme's assets from its own folder under "slots/", with the theme name lowercased.
 * Each typed lookup first asks the static BaseAssetsLoader whether it holds the path and returns
 * that asset if so; otherwise it falls back to the inherited lookup. BaseAssetsLoader must be
 * assigned before any Get call.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace CalneTia
{
	public class ThemeAssetsLoader :AbstractAssetsLoader 
	{
		/// <summary>
		/// Shared by every theme loader. A path found here wins over the theme's own asset of the
		/// same path, so on a name clash the base copy is returned.
		/// </summary>
		public static AbstractAssetsLoader BaseAssetsLoader;

		public ThemeAssetsLoader (string themeName)
			: base (themeName)
		{
		}

		protected override string GetConfigPath() {
			return "slots/" + name.ToLower () + ".txt";
		}

		protected override string GetAssetsPath ()
		{
			return FileUtils.GetFullPath ("slots/" + name.ToLower (), FileUtils.FileStorageLocation.StreamingAssets);
		}

		protected override string GetLocalPath (string path)
		{
			return "slots/" + name.ToLower() + "/" + path;
		}

		public override GameObject GetGameObject (string path)
		{
			if (BaseAssetsLoader.Contains (path)) {
				return BaseAssetsLoader.GetGameObject (path);
			} else {
				return base.GetGameObject (path);
			}
		}

		public override AudioClip GetAudioClip (string path)
		{
			if (BaseAssetsLoader.Contains (path)) {
				return BaseAssetsLoader.GetAudioClip (path);
			} else {
				return base.GetAudioClip (path);
			}
		}

		public override Sprite GetSprite (string path)
		{
			if (BaseAssetsLoader.Contains (path)) {
				return BaseAssetsLoader.GetSprite (path);
			} else {
				return base.GetSprite (path);
			}
		}

		public override Object GetObject (string path)
		{
			if (BaseAssetsLoader.Contains (path)) {
				return BaseAssetsLoader.GetObject (path);
			} else {
				return base.GetObject (path);
			}
		}
	}
}
