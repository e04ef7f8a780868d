/*
 * Fetches one file with UnityWebRequest inside a coroutine and reports to progressCallback every
 * frame, then checks the file and writes it whole to disk. DownloadApkAsync joins the folder and
 * name and starts the coroutine on this component, so the download stops if its object is
 * destroyed.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace CalneTia
{
    /// <summary>
    /// Downloads a new version of the app into a folder, reporting its progress.
    /// </summary>
    public class VersionUpdater : MonoBehaviour
    {
        public enum DownloadState
        {
            ACTIVE,
            FAILED,
            FINISHED
        }

        public delegate void ProgressCallback(long curr, long length, float rate, DownloadState state);

        public ProgressCallback progressCallback;

        /// <summary>
        /// A non-empty md5 must match the downloaded file.
        /// </summary>
        public void DownloadApkAsync(string url, string md5, string saveDir, string fileName)
        {
            StartCoroutine(Download(url, md5, Path.Combine(saveDir, fileName)));
        }

        private IEnumerator Download(string url, string md5, string path)
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            request.SendWebRequest();
            while (!request.isDone)
            {
                // While the request runs, progress is reported as a percent of 100: a
                // downloadProgress of 0.42 gives 42 of 100.
                Report((long)(request.downloadProgress * 100), 100, request.downloadProgress, DownloadState.ACTIVE);
                yield return null;
            }
            byte[] data = request.downloadHandler.data;
            // The md5 test binds to the && inside the ||, so it runs only when the md5 is
            // non-empty and the request succeeded. It compares the strings exactly as GetMD5
            // formats them.
            if (request.isNetworkError || request.isHttpError || !string.IsNullOrEmpty(md5) && md5 != FileUtils.GetMD5(data))
            {
                Debug.LogError("Download failed: " + url + ", " + request.error);
                Report(0, 0, 0f, DownloadState.FAILED);
                yield break;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            Report(data.Length, data.Length, 1f, DownloadState.FINISHED);
        }

        private void Report(long curr, long length, float rate, DownloadState state)
        {
            if (progressCallback != null)
            {
                progressCallback(curr, length, rate, state);
            }
        }
    }
}
