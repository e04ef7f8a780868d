/*
 * Merges individual line wins into one result per symbol. BuildAdjacentHitLines turns a JSON array
 * of line entries into HitLine objects, and AggregateHitLines groups them by item ID. Each group
 * becomes one AdjacentHitLine that sums the wins and line count, unions the positions without
 * duplicates, and keeps the length and win of the highest-multiplier line. GetWinCoins reports the
 * summed win, while GetDesc shows the single highest-multiplier line's win.
 */
using System.Collections.Generic;
using System;
using LitJson;

namespace TalviVan
{
    public class AdjacentHitLine : IHitLine
    {
        private int ItemId;
        private long WinCoins;
        private long TotalWinCoins;
        private ICollection<Position> Positions;
        private int LineCount;
        private int ItemCount;
        private int Multiplier;

        public AdjacentHitLine(int itemId, long win_coins, long total_win_coins, ICollection<Position> positions,  int lineCount, int itemCount, int multiplier)
        {
            this.ItemId = itemId;
            this.WinCoins = win_coins;
            this.TotalWinCoins = total_win_coins;
            this.Positions = positions;
            this.LineCount = lineCount;
            this.ItemCount = itemCount;
            this.Multiplier = multiplier;
            // Positions are replaced by a de-duplicated copy, so overlapping lines of the same
            // symbol yield each cell once; the assignment a few lines above is overwritten here.
            this.Positions = DuplicateRemoval((List<Position>)positions);
        }

        /// <summary>
        /// Keeps the first occurrence of each position in its original order. Contains relies on
        /// Position equality and rescans the result for every element, so the work grows with the
        /// square of the list length.
        /// </summary>
        public static List<Position> DuplicateRemoval(List<Position> positions)
        {
            List<Position> result = new List<Position>();
            // Remove Duplicate Key
            foreach (Position position in positions) {
                if (!result.Contains(position)) {
                    result.Add(position);
                }
            }
            return result;
        }

        public static List<AdjacentHitLine> BuildAdjacentHitLines(JsonData jsonData)
        {
            List<IHitLine> hitLines = new List<IHitLine>();
            for (int i = 0; i < jsonData.Count; i++)
            {
                JsonData line = jsonData[i];
                int multiplier = 1;
                // Each entry is [line number, item ID, length, rewards] with an optional fifth
                // element for the multiplier; entries of any other length get multiplier 1.
                if (line.Count == 5)
                {
                    multiplier = (int)line[4];
                }
                HitLine hitline = new HitLine((int)line[0], (int)line[1], (int)line[2], (int)line[3], multiplier);
                hitLines.Add(hitline);
            }

            return AggregateHitLines(hitLines);
        }

        public static List<AdjacentHitLine> AggregateHitLines(List<IHitLine> hitLines)
        {
            Dictionary<int, List<HitLine>> itemHitLineDic = new Dictionary<int, List<HitLine>>();
            foreach(HitLine line in hitLines)
            {
                if (itemHitLineDic.ContainsKey(line.GetItemID()))
                {
                    itemHitLineDic[line.GetItemID()].Add(line);
                    
                }
                else
                {
                    List<HitLine> tmp = new List<HitLine>();
                    tmp.Add(line);
                    itemHitLineDic.Add(line.GetItemID(), tmp);
                }
            }
            List<AdjacentHitLine> lines = new List<AdjacentHitLine>();
            foreach (int key in itemHitLineDic.Keys)
            {

                int itemCount = 0;
                int lineCount = 0;
                int maxMultiplier = 0;
                long maxmutiplierLineWinCoins = 0;
                long totalLineWinCoins = 0;
                List<Position> posList = new List<Position>();
                foreach (HitLine line in itemHitLineDic[key])
                {
                    // Strictly greater means the earliest line among equal multipliers is kept:
                    // multipliers 2, 3, 3 pick the first line with 3. A group whose multipliers
                    // are all 0 or below keeps itemCount 0, win 0 and multiplier 0.
                    if (line.GetMultiplier() > maxMultiplier)
                    {
                        itemCount = line.GetLineLenth();
                        maxmutiplierLineWinCoins = line.GetWinCoins();
                        maxMultiplier = line.GetMultiplier();
                    }

                    // Aggregate LineCount
                    lineCount++;

                    // Aggregate WinCoins
                    totalLineWinCoins += line.GetWinCoins();

                    // Positions are collected here with repeats; the constructor removes them.
                    posList.AddRange(line.GetItems());
                }
                AdjacentHitLine slotAdjacentHitLine = new AdjacentHitLine(key, maxmutiplierLineWinCoins, totalLineWinCoins, posList, lineCount, itemCount, maxMultiplier);
                lines.Add(slotAdjacentHitLine);
            }

            return lines;
        }

        public int GetPriority()
        {
            Symbol theme = SlotsResourcesLoader.GetSymbol(ItemId);
            // Symbol priority times 100 with no length term, so it ranks below a HitLine of the
            // same symbol and positive length: priority 4 gives 400 against 403 for a line of
            // length three.
            return (Int32)theme.Priority * 100;
        }
        /// <summary>
        /// Higher priority sorts first, so this returns -1 when it ranks above obj; obj must
        /// implement IHitLine or the cast throws.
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

        /// <summary>
        /// A merged group has no single line number or length, so both methods report -1.
        /// </summary>
        public int GetLineNo()
        {
            return -1;
        }

        public int GetLineLenth()
        {
            return -1; ;
        }

        public int GetItemID()
        {
            return ItemId;
        }

        public string GetDesc()
        {   
            // The text uses WinCoins, the highest-multiplier line's win, not the summed total from
            // GetWinCoins. WinCoins 300, Multiplier 3 and LineCount 2 give "wins 100 x 3 = 300
            // (x2)", with the base computed by integer division.
            if (LineCount > 1)
            {
                if (Multiplier > 1)
                {
                    return String.Format("wins {0:0,0} x {1} = {2} (x{3})", WinCoins / Multiplier, Multiplier, WinCoins, LineCount);
                }
                else
                {
                    return String.Format("wins {0:0,0} (x{1})", WinCoins , LineCount);
                }
            }
            else
            {
                if (Multiplier > 1)
                {
                    return String.Format("wins {0:0,0} x {1} = {2}", WinCoins / Multiplier, Multiplier, WinCoins);
                }
                else
                {
                    return String.Format("wins {0:0,0}", WinCoins);
                }
            }
        }

        public long GetWinCoins()
        {
            return TotalWinCoins;
        }

        public ICollection<Position> GetItems()
        {
            return Positions;
        }

        public int GetItemCount()
        {
            return ItemCount;
        }
    }
}
