/*
 * Describes one winning payline: line number, symbol, matched length, reward factor and
 * multiplier, and whether the length is counted from the right end. Its priority combines symbol
 * priority and length for sorting. Coin amounts and cell positions are computed on demand from
 * ThemeSession and the current theme config rather than stored.
 */
using System.Collections.Generic;

namespace TalviVan
{
    public class HitLine : IHitLine
    {
        private int LineNo;
        private int ItemId;
        private int Length;
        private float Rewards;
        private int Multiplier;
        private bool IsReverse;

        public HitLine(int lineNo, int itemId, int length, float rewards, int multiplier)
        {
            this.LineNo = lineNo;
            this.ItemId = itemId;
            this.Length = length;
            this.Rewards = rewards;
            this.Multiplier = multiplier;
            this.IsReverse = false;
        }

        public HitLine(int lineNo, int itemId, int length, float rewards, int multiplier, bool isReverse)
        {
            this.LineNo = lineNo;
            this.ItemId = itemId;
            this.Length = length;
            this.Rewards = rewards;
            this.Multiplier = multiplier;
            this.IsReverse = isReverse;
        }

        public int GetPriority()
        {
            Symbol theme = SlotsResourcesLoader.GetSymbol(ItemId);

            if (IsReverse)
            {
                // Priority is symbol priority times 100 plus length, minus 10 for reversed lines.
                // Priority 3 and length 4 give 304, or 294 reversed, so a reversed line ranks
                // below a forward line of equal length.
                return theme.Priority * 100 + Length - 10;
            }

            return theme.Priority * 100 + Length;
        }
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
            if (Multiplier > 1)
            {
                // The base amount is the win divided by the multiplier and truncated to int: a win
                // of 250 with multiplier 2 shows 125 x 2 = 250.
                return string.Format("Line {0} wins {1:0,0} x {2} = {3}", LineNo, (int)(GetWinCoins()/Multiplier), Multiplier, GetWinCoins());
            }

            return string.Format("Line {0} wins {1:0,0}", LineNo, GetWinCoins());
        }

        public int GetLineNo()
        {
            return LineNo;
        }

        public long GetWinCoins()
        {
            // Rewards is scaled by the session's total bets divided by its multiplier and
            // truncated to long: rewards 2.5, total bets 1000 and multiplier 10 give 250.
            return (long)(Rewards * ThemeSession.Instance.TotalBets/ThemeSession.Instance.Multiplier);
        }

        public int GetLineLenth()
        {
            return Length;
        }

        public int GetItemID()
        {
            return ItemId;
        }

        public ICollection<Position> GetItems()
        {
            List<Position> list = new List<Position>();
            List<Position> positions = ThemeConfigPool.GetCurrentConfig().GetSlotsLines().GetItemPostions(LineNo);

            // Reversed lines take cells from the last column backwards: with 5 columns and length
            // 3, they use indices 4, 3 and 2 of the line's positions.
            if (IsReverse)
            {
                for (int i = 0; i < GetLineLenth(); i++)
                {
                    list.Add(positions[ThemeConfigPool.GetCurrentConfig().Columns - 1 - i]);
                }
            }
            else
            {
                for (int i = 0; i < GetLineLenth(); i++)
                {
                    list.Add(positions[i]);
                }
            }

            return list;
        }


        public int GetItemCount()
        {
            return Length;
        }

        public int GetMultiplier()
        {
            return Multiplier;
        }       
    }
}
