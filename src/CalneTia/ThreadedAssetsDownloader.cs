/*
 * Downloads resource files from the configured resource server into the local cache in one of two
 * ways: a single text file through a coroutine, or a queue of files spread over several background
 * threads. The worker threads share three things: the queue, the per-file failure counts and the
 * count of files left, and each of them is changed only under one lock. A file that fails goes
 * back on the queue until it has failed MAX_DOWNLOAD_TIMES times. Progress and success are both
 * read from the count left against the total.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using EvleRio;
using UnityEngine;

namespace CalneTia
{
    public class ThreadedAssetsDownloader
    {
        /// <summary>
        /// 下载线程数量
        /// </summary>
        const int MAX_THREAD_SIZE = 5;

        /// <summary>
        /// Download attempts per file
        /// </summary>
        const int MAX_DOWNLOAD_TIMES = 3;

        public ThreadedAssetsDownloader(string resPath)
        {
            _AssetsFilePath = resPath;
        }

        private void Init()
        {
        }

        /// <summary>
        /// 是否全部下载成功
        /// </summary>
        /// <returns></returns>
        public bool IsSuccessfullyDownloaded()
        {
            // A file dropped after its last failed attempt is still counted as left, so this then
            // returns false.
            return LeftToDownloadCount == 0;
        }

        /// <summary>
        /// 异步下载所有文件
        /// </summary>
        public void DownLoadAllAsync()
        {
            Init();
            // With an empty queue no worker starts, and the counts stay as they are.
            if (_DownloadFileQueue.Count == 0)
            {
                Debug.Log("No File Need to Download! " + _AssetsFilePath);
                return;
            }
            // All five workers start even if the queue holds fewer files; a worker that finds the
            // queue empty leaves its loop at once.
            for (int i = 0; i < MAX_THREAD_SIZE; i++)
            {
                Thread thread = new Thread(_MultiDownloading);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// 下载文本文件
        /// </summary>
        /// <returns></returns>
        public static IEnumerator DownloadTextFile(string path)
        {
            // The URL is the resource root plus the relative path, and that same relative path
            // names the saved file under persistent data.
            string url = GameConfig.GetResourcePath() + path;
            WWW request = new WWW(url);
            yield return request;
            if (string.IsNullOrEmpty(request.error))
            {
                FileUtils.SaveToFile(request.text, path);
            }
            else
            {
                Debug.LogError("Download File Failed: " + url);
            }
        }

        private readonly object locker = new object();
        private readonly string _AssetsFilePath = string.Empty;
        private readonly Queue<string> _DownloadFileQueue = new Queue<string>();
        private readonly Dictionary<string, int> _FailedTimes = new Dictionary<string, int>();

        /// <summary>
        /// 多线程下载
        /// </summary>
        private void _MultiDownloading()
        {
            while (true)
            {
                string curTask;
                // Taking the entry inside the lock means no two workers get the same queue entry.
                lock (locker)
                {
                    if (_DownloadFileQueue.Count == 0) break;
                    curTask = _DownloadFileQueue.Dequeue();
                }
                if (curTask == null) break;
                bool b = false;
                try
                {
                    // A thrown exception is handled like a false result: the file counts as
                    // failed.
                    b = DoDownLoading(curTask);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }

                if (b)
                {
                    lock (locker)
                    {
                        LeftToDownloadCount--;
                    }
                    Debug.LogFormat("Sucessfully Download File: {0}", curTask);
                }
                else
                {
                    Debug.LogError("Failed to download: " + curTask);
                    lock (locker)
                    {
                        // A file that keeps failing is given up, and stays counted as left to download.
                        _FailedTimes.TryGetValue(curTask, out int times);
                        // Trace: the first failure stores 1 and the second stores 2, and both
                        // times the file is queued again; the third stores 3, 3 < 3 is false, and
                        // the file is dropped.
                        _FailedTimes[curTask] = ++times;
                        if (times < MAX_DOWNLOAD_TIMES)
                        {
                            _DownloadFileQueue.Enqueue(curTask);
                        }
                    }
                }
            }
        }

        private bool DoDownLoading(string path)
        {
            Debug.Log(string.Format("AssetsDownloader Trying to Download {0} ", GameConfig.GetResourcePath() + path));
            // GetResponse blocks only this worker thread, and the response stream is copied
            // straight into the local cache file.
            var request = WebRequest.Create(GameConfig.GetResourcePath() + path);
            var response = request.GetResponse();
            var responseStream= response.GetResponseStream();
            bool b = FileUtils.SaveToFile (responseStream, path);
            return b;
        }

        /// <summary>
        /// 获取已下载个数百分比
        /// </summary>
        /// <returns></returns>
        public int GetDownLoadPercentage()
        {
            // A total of zero reads as complete and keeps the division below from dividing by
            // zero.
            if (TotalFileCount == 0) return 100;
            // Multiplying before dividing keeps integer precision: with a total of 8 and 2 left,
            // 100 * 6 / 8 = 75, and any fraction is rounded down.
            return (100 * (TotalFileCount - LeftToDownloadCount)) / TotalFileCount;
        }

        private int TotalFileCount;
        private int LeftToDownloadCount;
    }
}
