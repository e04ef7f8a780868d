/*
 * Loads a list of assets out of one AssetBundle in a coroutine and keeps each one in a dictionary.
 * The dictionary key is FileUtils.RemoveFileSuffix of the asset's path under name. LoadAllAsync
 * opens the bundle once, then walks _FileList and hands each entry to LoadResourceOne, which loads
 * the asset and passes it to AddResource. AddResource both stores the asset and advances the
 * counter read by GetFinishedPercentage and IsFinished. The typed getters read the dictionary
 * after reducing the path in the same way. _FileList is never set here, so it must be filled
 * before loading or asking for progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace CalneTia
{
    public class AbstractAssetsLoader
    {
        /// <summary>
        /// Prepended to GetLocalPath in LoadResourceOne to form the asset's path inside the bundle;
        /// the dictionary key leaves it off.
        /// </summary>
        public const string PREFIX = "Assets/RawRes/";
		protected string name;
        /// <summary>
        /// Counts every AddResource call, duplicates included, so progress reaches 100 once every
        /// listed path has been handed over once.
        /// </summary>
        private int _FinishedCount;
        private Dictionary<string, UnityEngine.Object> _AssetsContainers = new Dictionary<string, UnityEngine.Object>();
		protected List<string> _FileList;

        public AbstractAssetsLoader()
        {
        }

		public AbstractAssetsLoader(string name)
        {
			this.name = name;
        }

		protected virtual string GetConfigPath()
		{
			return name+".txt";
		}

		protected virtual string GetAssetsPath()
		{
			return FileUtils.GetFullPath(name,FileUtils.FileStorageLocation.StreamingAssets);
		}
			
        /// <summary>
        /// assetBundle and request persist across calls, so a second LoadAllAsync reuses the opened
        /// bundle instead of reopening the file.
        /// </summary>
        AssetBundle assetBundle;
        AssetBundleCreateRequest request;
		/// <summary>
		/// Next _FileList position to load; it lives on the instance, so a restarted LoadAllAsync
		/// resumes where the last one stopped and also picks up entries appended later.
		/// </summary>
		private int _index=0;
        public virtual System.Collections.IEnumerator LoadAllAsync()
        {
			if (request == null)
			{
				string G=GetAssetsPath() ;
				request = AssetBundle.LoadFromFileAsync (G );
				yield return request;
				assetBundle = request.assetBundle;
			}

			while (_index < _FileList.Count)
			{
				// Waits one frame at a time while there is no bundle, without advancing _index.
				if (assetBundle == null)
				{
					yield return 0;
					continue;
				}

				string _path = _FileList [_index];
				// _index moves on before the yield, so an entry whose load is interrupted by
				// stopping the coroutine is not retried on restart.
				++_index;
				yield return LoadResourceOne(_path);
			}
        }

		protected virtual string GetLocalPath(string path)
		{
			return  name +"/"+path;
		}
			
		protected virtual System.Collections.IEnumerator LoadResourceOne(string path)
		{
			// For name "home/res" and path "bg.png" this gives "Assets/RawRes/home/res/bg.png",
			// while AddResource receives "home/res/bg.png".
			string fullpath = PREFIX + GetLocalPath(path);   

            {
				AssetBundleRequest request= assetBundle.LoadAssetAsync(fullpath);
                yield return request;
                if (request == null)
                {
                    Debug.Log("Failed to Load resource: " + fullpath);
                    yield break;
                }
				AddResource(GetLocalPath(path),request.asset);
            }
        }

        protected void AddResource(string path, UnityEngine.Object obj)
        {
            _FinishedCount++;
            // Every lookup below applies the same reduction, so a stored key matches any query
            // that reduces to the same string.
            string assetName = FileUtils.RemoveFileSuffix(path);
            if (!_AssetsContainers.ContainsKey(assetName))
            {
                if (assetName.StartsWith("slots/basics/s"))
                {
                }
                _AssetsContainers.Add(assetName, obj);
            }
            else
            {
                // The first asset stored under a key wins; a duplicate is only logged, though
                // _FinishedCount has already counted it.
                Debug.LogWarning(string.Format("AssetsLoader Find The Same Resource: {0}", path));
            }
        }

        public int GetFinishedPercentage()
        {
            // Integer division truncates: 3 of 8 done gives 300 / 8 = 37. An empty list counts as
            // complete.
            if (_FileList.Count == 0) return 100;
            else return (_FinishedCount * 100) / _FileList.Count;
        }

        public bool IsFinished()
        {
            return _FinishedCount == _FileList.Count;
        }

        public override string ToString()
        {
            string content = string.Empty;
            foreach (var key in _AssetsContainers.Keys)
            {
                content += key + ":" + _AssetsContainers[key] + "\n";
            }
            return content;
        }

        protected static string GetAssetName(string path)
        {
            // LastIndexOf returns -1 when there is no slash, so Substring(0) returns the whole
            // path; "a/b/c.png" gives "c.png".
            int index = path.LastIndexOf("/");
            return path.Substring(index+1); 
        }

        public virtual UnityEngine.Object GetObject(string path)
        {
            string assetName = FileUtils.RemoveFileSuffix(path);
            if (_AssetsContainers.ContainsKey(assetName))
            {
                return _AssetsContainers[assetName];
            }
            else
            {
                Debug.LogError(string.Format("AssetsLoader Cann't Find Resource: {0}", path));
                return null;
            }
        }

        public virtual GameObject GetGameObject(string path)
        {
            string assetName = FileUtils.RemoveFileSuffix(path);
            if (_AssetsContainers.ContainsKey(assetName))
            {
                return _AssetsContainers[assetName] as GameObject;
            }
            else
            {
                Debug.LogError(string.Format("AssetsLoader Cann't Find Resource: {0}", path));
                return null;
            }
        }

        public virtual Sprite GetSprite(string path)
        {
            string assetName = FileUtils.RemoveFileSuffix(path);
            if (_AssetsContainers.ContainsKey(assetName))
            {
                Texture2D texture2d = _AssetsContainers[assetName] as Texture2D;
                // Builds a new Sprite on every call, covering the full texture, with its pivot at
                // the bottom-left corner (Vector2.zero).
                Sprite newSprite = Sprite.Create(texture2d, new Rect(0, 0,
                    texture2d.width, texture2d.height), Vector2.zero);
                return newSprite;
            }
            else
            {
                Debug.LogError(string.Format("AssetsLoader Cann't Find Resource: {0}", path));
                return null;
            }
        }

        public virtual UnityEngine.AudioClip GetAudioClip(string path)
        {
            string assetName = FileUtils.RemoveFileSuffix(path);
            if (_AssetsContainers.ContainsKey(assetName))
            {
                var audioClip = _AssetsContainers[assetName] as AudioClip;
                return audioClip;
            }
            else
            {
                Debug.LogError(string.Format("AssetsLoader Cann't Find Resource: {0}", path));
                return null;
            }
        }

        public void ClearAssetsContainers()
        {
            // Drops only the references; the bundles and the objects loaded from them stay in
            // memory until ReleaseAll.
            _AssetsContainers.Clear();
        }

        protected void ReleaseAll()
        {
            // Passing true unloads every loaded bundle in the process, along with the objects
            // loaded from them, not only this loader's.
            AssetBundle.UnloadAllAssetBundles(true);
        }
			

        public bool Contains(string path)
        {
            string assetName = FileUtils.RemoveFileSuffix(path);
            return _AssetsContainers.ContainsKey(assetName);
        }
    }
}
