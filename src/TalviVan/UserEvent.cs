using EvleRio;
using LitJson;
using PritaTra;

namespace TalviVan
{
    /// <summary>
    /// A timed event for the log server: made when it starts, sent when it ends.
    /// </summary>
    public class UserEvent
    {
        private readonly string name;
        private readonly double startTime;

        public UserEvent(string name)
        {
            this.name = name;
            startTime = TimeUtils.GetCurrentSeconds();
        }

        public string ToJson()
        {
            JsonData data = new JsonData();
            data["event"] = name;
            data["scene"] = GameConfig.scene_name;
            data["user_id"] = UserData.user == null ? 0 : UserData.user.GetUserID();
            data["device_id"] = GameManager.DeviceID;
            data["version"] = GameManager.Version;
            data["duration"] = TimeUtils.GetCurrentSeconds() - startTime;
            return data.ToJson();
        }
    }
}
