/*
 * Extends the bundle loader so that each listed path is loaded either from a downloaded, encrypted
 * bundle on disk or from Resources, chosen per path by FileUtils. Both routes end in AddResource,
 * so progress and lookups work as in the base class. Paths are queued through AddResources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using PritaTra;
using UnityEngine;
using UnityEngine.Networking;

namespace CalneTia
{
	public class AssetsLoader :AbstractAssetsLoader
    {
        #region single line

		public AssetsLoader(params string[] pathList)
		{
            _FileList = new List<string>();
            foreach(var path in pathList)
            {
            }
		}


		static public AssetsLoader CreateLobbyLoader() 
		{
            return new AssetsLoader("home/res");
		}

		static public AssetsLoader CreateThemeLoader(string themeName)
		{
            // The theme name is lower-cased, so "Egypt" gives "slots/egypt/res".
            return new AssetsLoader("slots/basics/res", "slots/" + themeName.ToLower() + "/res");
		}

		public void AddResources(List<string> paths)
		{
            _FileList.AddRange(paths);
		}

		public void ReleaseAll()
		{
			AssetBundle.UnloadAllAssetBundles(true);
		}

        /// <summary>
        /// Downloaded files are checked first, so a path that FileUtils reports as both downloaded
        /// and a resource is read from the downloaded copy.
        /// </summary>
        public IEnumerator LoadResourceOne(string _path)
        {
            if (FileUtils.IsDownloadedFile(_path))
            {
                yield return LoadFromDownloadedFileAndDecrypt(_path);
            }
            else if (FileUtils.IsResourceFile(_path))
            {
                yield return LoadFromResource(_path);
            }
            else
            {
                Debug.LogError(string.Format("AssetsLoader Find The Same Resource: {0}", _path));
            }
        }

        IEnumerator LoadFromResource(string localPath)
        {
            // The suffix is stripped because Resources.LoadAsync takes a path without its file
            // extension.
            string fullPath = FileUtils.RemoveFileSuffix(FileUtils.GetWWWFullPath(localPath));
            var resourceRequest = Resources.LoadAsync(fullPath);
            
            yield return resourceRequest;
            if (resourceRequest.isDone == true)
            {
                UnityEngine.Object instanceObj = resourceRequest.asset;
                AddResource(localPath, instanceObj);
            }
        }

        IEnumerator LoadFromDownloadedFileAndDecrypt(string localPath)
        {
            string fullPath = FileUtils.GetWWWFullPath(localPath, true);
            WWW www = new WWW(fullPath);
            yield return www;
            if (www.isDone)
            {
                Debug.Log(string.Format("LoadFromCache, localPath:{0}, fullPath:{1}", localPath, fullPath));
                // The file bytes are XXTEA-decrypted before being opened as a bundle, and the
                // asset is then looked up by the last segment of its path.
                var decodeBytes = XXTEADecrypt.Decrypt(www.bytes, "YOUR_XXTEA_KEY");
                var assetBundle = AssetBundle.LoadFromMemory(decodeBytes);
                var instanceObj = assetBundle.LoadAsset(GetAssetName(localPath));
                AddResource(localPath, instanceObj);
                // Unloading with false frees the bundle data but keeps the asset just loaded,
                // which stays referenced in the dictionary.
                assetBundle.Unload(false);
                www.Dispose();
            }
        }

        #endregion

    }
}
