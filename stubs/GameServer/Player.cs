// Stands in for the game's server: one player's state, kept in memory for the life of the server.
using System.Collections.Generic;
using System.Text.Json.Nodes;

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
        /// <summary>The Facebook bind's reward, offered at the bind and not yet collected.</summary>
        public long FacebookReward;
        /// <summary>Unix seconds when the timing bonus can be collected.</summary>
        public long TimingBonusDue;
        public int WheelSpinsLeft;
        /// <summary>The day (unix days) the wheel spins were last refilled.</summary>
        public long WheelDay;
        /// <summary>Days on which the wheel was spun.</summary>
        public int CheckInDays;
        /// <summary>Free spin batches won in the themes, in the order they were won.</summary>
        public List<FreeSpinBatch> FreeSpins = new List<FreeSpinBatch>();
        public int NextFreeSpinId = 1;
    }

    /// <summary>One batch of free spins (the client's FreeSpin): played at the bet that won it.</summary>
    public class FreeSpinBatch
    {
        public int Id;
        /// <summary>The theme's bundle name, e.g. "wolves".</summary>
        public string Theme;
        public int Count;
        public int Left;
        /// <summary>Non-zero while the player has still to choose how many spins to play.</summary>
        public int Choose;
        public long TotalBets;
        /// <summary>Won as super free spins (a result's supper_free_spin): the choice adds the pay table's super_free_spins.</summary>
        public bool Super;
        /// <summary>The spin that won the batch, as it was sent: its theme's own data (wild_wins ...) comes back with the batch.</summary>
        public JsonObject Extra;
    }
}
