/*
 * Represents a win counted from symbol positions anywhere in a spin result rather than along one
 * line. BuildAnyPositionHitLines gathers every position of the given item IDs from the spin and
 * wraps them, together with the spin's scatter reward, in a single hit line.
 */
using System.Collections.Generic;
using System;
using LitJson;

namespace TalviVan
{
    public class AnyPositionHitLine : IHitLine
    {
        private long TotalWinCoins;
        private int ItemCount;
        private ICollection<Position> Positions;
        private int ItemID;

        public AnyPositionHitLine(long total_win_coins, int itemCount, ICollection<Position> positions, int itemID)
        {
            this.TotalWinCoins = total_win_coins;
            this.ItemCount = itemCount;
            this.Positions = positions;
            this.ItemID = itemID;
        }

        public static List<AnyPositionHitLine> BuildAnyPositionHitLines(SpinResult spinResult, List<int> itemIDs)
        {
            List<AnyPositionHitLine> list = new List<AnyPositionHitLine>();
            List<Position> positions = new List<Position>();
            foreach (int itemID in itemIDs)
            {
                positions.AddRange(spinResult.FindItemPositions(itemID));
            }
            // A result is produced only when scatter_rewards is positive, so the list holds zero
            // or one entry. In that case itemIDs[0] supplies the item ID, so itemIDs must not be
            // empty. ItemCount is the number of collected positions: three cells of one ID and two
            // of another give 5.
            if (spinResult.scatter_rewards > 0)
            {
                list.Add(new AnyPositionHitLine(spinResult.scatter_rewards, positions.Count, positions, itemIDs[0]));
            }
            return list;
        }

        public int GetPriority()
        {
            // A fixed priority that does not depend on the symbol, so against HitLine and
            // AdjacentHitLine, whose priorities are symbol priority times 100 plus a length, it
            // ranks by this number alone.
            return 50;
        }

        /// <summary>
        /// A higher priority sorts first and a lower one after; equal returns 0, so ties keep no
        /// defined order.
        /// </summary>
        public int CompareTo(object obj)
        {
            IHitLine slotsHitLine = (IHitLine)obj;
            if (GetPriority() > slotsHitLine.GetPriority())
            {
                return -1;
            }
            else if (GetPriority() < slotsHitLine.GetPriority())
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public string GetDesc()
        {
            return String.Format("wins {0:0,0}", GetWinCoins());
        }

        public int GetItemCount()
        {
            return ItemCount;
        }

        public int GetItemID()
        {
            return ItemID;
        }

        public ICollection<Position> GetItems()
        {
            return Positions;
        }

        /// <summary>
        /// No line applies, so the line number and length both report -1.
        /// </summary>
        public int GetLineLenth()
        {
            return -1;
        }

        public int GetLineNo()
        {
            return -1;
        }

        public long GetWinCoins()
        {
            return TotalWinCoins;
        }
    }
}
