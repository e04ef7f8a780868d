// Stands in for the game's server: one player's state, kept in memory for the life of the server.
namespace GameServer
{
    public class Player
    {
        public string DeviceId;
        public int UserId;
        public string Name;
        public long Coins;
        public int Level;
        public long Exp;
        public long ExpFull;
        /// <summary>Unix seconds; the client is sent the account's age (create_seconds).</summary>
        public long CreatedAt;
        public int SpinTimes;
        public long PaymentCount;
        public string FbId = "";
        /// <summary>Unix seconds when the timing bonus can be collected.</summary>
        public long TimingBonusDue;
        public int WheelSpinsLeft;
        /// <summary>The day (unix days) the wheel spins were last refilled.</summary>
        public long WheelDay;
        /// <summary>Days on which the wheel was spun.</summary>
        public int CheckInDays;
    }
}
