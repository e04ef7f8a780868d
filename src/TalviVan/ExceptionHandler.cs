/*
 * Listens to Unity's log while enabled and posts each allowed exception to GameConfig.log_path as
 * one JSON record.
 */
using EvleRio;
using LitJson;
using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// Reports the game's exceptions to the log server's error path, as StackTraceConfine allows.
    /// </summary>
    public class ExceptionHandler : MonoBehaviour
    {
        private void OnEnable()
        {
            // This is paired with the removal in OnDisable, so a disabled or destroyed handler is
            // not called again.
            Application.logMessageReceived += HandleLog;
        }

        private void OnDisable()
        {
            Application.logMessageReceived -= HandleLog;
        }

        private void HandleLog(string condition, string stackTrace, LogType type)
        {
            if (type != LogType.Exception || !StackTraceConfine.Allow(condition))
            {
                return;
            }
            JsonData data = new JsonData();
            data["message"] = condition;
            data["stack_trace"] = stackTrace;
            data["scene"] = GameConfig.scene_name;
            // Exceptions raised before sign-in report user 0.
            data["user_id"] = UserData.user == null ? 0 : UserData.user.GetUserID();
            data["device_id"] = GameManager.DeviceID;
            data["version"] = GameManager.Version;
            // The post is a coroutine of this component, so it ends if the component's object is
            // destroyed or deactivated.
            StartCoroutine(UserEventHandler.Post(GameConfig.log_path, data.ToJson()));
        }
    }
}
