using System.Collections;
using EvleRio;
using UnityEngine;
using UnityEngine.Networking;

namespace TalviVan
{
    /// <summary>
    /// Sends user events to the log server's event path; a failure is logged and never stops the game.
    /// </summary>
    public class UserEventHandler : MonoBehaviour
    {
        public static UserEventHandler Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        public void Send(UserEvent userEvent)
        {
            StartCoroutine(Post(GameConfig.event_path, userEvent.ToJson()));
        }

        /// <summary>
        /// Posts a JSON body to the log server; shared with ExceptionHandler.
        /// </summary>
        public static IEnumerator Post(string url, string json)
        {
            if (string.IsNullOrEmpty(url))
            {
                yield break;
            }
            UnityWebRequest request = UnityWebRequest.Post(url, json);
            request.SetRequestHeader("Content-Type", "application/json");
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.LogWarning("Log server " + url + ": " + request.error);
            }
            request.Dispose();
        }
    }
}
