/*
 * Fetches files over HTTP with UnityWebRequest, can check their MD5, writes them to the local
 * cache, and reports the outcome through a callback. Every public overload goes through Fetch. The
 * latest request is held in a field so that GetDownLoadPercentage can report its progress while it
 * runs.
 */
using System;
using System.Collections;
using CalneTia;
using UnityEngine;
using UnityEngine.Networking;

namespace EvleRio
{
    /// <summary>
    /// Downloads a theme's bundle into the local cache, or any file for the caller, from the asset server.
    /// </summary>
    public class AssetsDownloader
    {
        public enum Result
        {
            Succeed,
            Failed
        }

        /// <summary>
        /// Only the most recent request is tracked; starting another download makes the percentage
        /// follow the new one.
        /// </summary>
        private UnityWebRequest request;

        /// <summary>
        /// Fetches the theme's versioned bundle and keeps it in the local cache under its local path.
        /// </summary>
        public IEnumerator Download(Theme theme, Action<Result, UnityWebRequest> callback)
        {
            yield return Fetch(theme.GetDownLoadPath() + ".bytes", theme.GetLocalPath() + ".bytes", callback);
        }

        public IEnumerator Download(string url, Action<Result, UnityWebRequest> callback)
        {
            yield return Fetch(url, null, callback);
        }

        /// <summary>
        /// Fetches url and keeps it in the local cache under localPath; a non-empty md5 must match the bytes.
        /// </summary>
        public IEnumerator Download(string url, string localPath, string md5, Action<Result, UnityWebRequest> callback)
        {
            yield return Fetch(url, localPath, callback, md5);
        }

        /// <summary>
        /// Fetches url and keeps it in the local cache under localPath, with no MD5 check.
        /// </summary>
        public IEnumerator DownloadNotMD5(string url, string localPath, Action<Result, UnityWebRequest> callback)
        {
            yield return Fetch(url, localPath, callback);
        }

        public int GetDownLoadPercentage()
        {
            // downloadProgress runs from 0 to 1, so 0.456 reports 45; before any download the
            // result is 0.
            return request == null ? 0 : (int)(request.downloadProgress * 100);
        }

        private IEnumerator Fetch(string url, string localPath, Action<Result, UnityWebRequest> callback, string md5 = null)
        {
            request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.LogError("Download failed: " + url + ", " + request.error);
                callback(Result.Failed, request);
                yield break;
            }
            // A null or empty md5 skips the check; otherwise it must equal the string
            // FileUtils.GetMD5 returns for the bytes, exactly.
            if (!string.IsNullOrEmpty(md5) && md5 != FileUtils.GetMD5(request.downloadHandler.data))
            {
                Debug.LogError("Download failed MD5 check: " + url);
                callback(Result.Failed, request);
                yield break;
            }
            // A null localPath, as the url-only overload passes, leaves the bytes in the request
            // for the callback to read.
            if (localPath != null)
            {
                FileUtils.SaveToFile(new System.IO.MemoryStream(request.downloadHandler.data), localPath);
            }
            // The callback receives the request in every outcome, so it can read either the data
            // or the error.
            callback(Result.Succeed, request);
        }
    }
}
