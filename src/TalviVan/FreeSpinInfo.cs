/*
 * Tracks a list of free-spin rounds and decides which one is current. GetCurFreeSpin picks the
 * first round with spins left or a pending choice, and falls back to the last round while
 * ThemeSession reports a free-spin state. Most other members find that round through it and then
 * replace, decrement or remove it. The totals add up fields across all rounds, finished ones
 * included.
 */
using System.Collections.Generic;
using LitJson;

namespace TalviVan
{
    public class FreeSpinInfo
    {
        public List<FreeSpin> FreeSpinList
        {
            get; set;
        }

        public override string ToString()
        {
            string str = string.Empty;
            foreach (FreeSpin freeSpin in FreeSpinList)
            {
                str += freeSpin.ToString() + "\n";
            }
            return str;
        }

        public FreeSpinInfo(JsonData data)
        {
            FreeSpinList = new List<FreeSpin>();

            // Without a free_spin_info array the list stays empty; entries are added in JSON
            // order, and that order decides which round becomes current.
            if (JsonUtil.Contains(data, "free_spin_info"))
            {
                JsonData spindata = data["free_spin_info"];
                for (int i = 0; i < spindata.Count; i ++)
                {
                    AddFreeSpin(FreeSpin.BuildFreeSpin(spindata[i]));
                }
            }
        }

        public FreeSpinInfo()
        {
            FreeSpinList = new List<FreeSpin>();
        }
        public void AddFreeSpin(FreeSpin spin)
        {
            FreeSpinList.Add(spin);
        }

        public void AddFreeSpin(int freeSpinId, int freeSpinCount, int freeSpinLeft, int chooseFreeSpin, long totalBet, JsonData extraData)
        {
            FreeSpin freeSpin = new FreeSpin(freeSpinId, freeSpinCount, freeSpinLeft, chooseFreeSpin, totalBet, extraData);

            FreeSpinList.Add(freeSpin);
        }

        /// <summary>
        /// Sums over every entry, finished ones included: counts 10 and 5 give 15.
        /// </summary>
        public int GetTotalCount()
        {
            int count = 0;
            foreach (FreeSpin freeSpin in FreeSpinList)
            {
                count += freeSpin.FreeSpinCount;
            }

            return count;
        }

        public int GetTotalLeft()
        {
            int count = 0;
            foreach (FreeSpin freeSpin in FreeSpinList)
            {
                count += freeSpin.FreeSpinLeft;
            }

            return count;
        }

        public int GetTotalRetrigger()
        {
            int count = 0;
            foreach (FreeSpin freeSpin in FreeSpinList)
            {
                count += freeSpin.ChooseFreeSpin;
            }

            return count;
        }

        /// <summary>
        /// Only the first entry with the matching ID is replaced; if none matches, the list is
        /// unchanged.
        /// </summary>
        public void ReplaceFreeSpin(int origin_free_spin_id, FreeSpin new_free_spin)
        {
            for (int i = 0; i < FreeSpinList.Count; i++)
            {
                if (FreeSpinList[i].Id == origin_free_spin_id)
                {
                    FreeSpinList[i] = new_free_spin;
                    break;
                }
            }
        }

        public void ReplaceFreeSpin(FreeSpin new_free_spin)
        {
            // With no current round the ID is 0, so only an entry whose ID is 0 would be replaced.
            ReplaceFreeSpin(GetCurFreeSpinId(), new_free_spin);
        }

        public void UseOneFreeSpin()
        {
            // Call only while a current round exists, because the lookup result is dereferenced
            // directly; 5 spins left becomes 4.
            FreeSpin freeSpin = GetCurFreeSpin();

            freeSpin.FreeSpinLeft = freeSpin.FreeSpinLeft - 1;
        }

        public FreeSpin TriggerFreeSpin(int freeSpinId, int freeSpinCount)
        {
            // The ID must exist in the list, since the lookup result is used directly. The count
            // and the spins left are both set to the new count, so 8 gives 8 of 8, and any pending
            // choice is cleared.
            FreeSpin freeSpin = GetFreeSpin(freeSpinId);

            // Reset Retrigger
            freeSpin.ChooseFreeSpin = 0;

            freeSpin.FreeSpinCount = freeSpinCount;
            freeSpin.FreeSpinLeft = freeSpinCount;

            return freeSpin;
        }

        public FreeSpin GetCurFreeSpin()
        {
            foreach (FreeSpin spin in FreeSpinList)
            {
                // A round with no spins left but ChooseFreeSpin above 0 still counts as current,
                // so a pending choice keeps it active.
                if ((spin.FreeSpinLeft > 0) ||
                    (spin.ChooseFreeSpin > 0))
                {
                    return spin;
                }
            }

            // When every round is exhausted but the session is still in free spin, the last round
            // is returned instead of null.
            if (ThemeSession.Instance._IsFreeSpin &&
                FreeSpinList.Count > 0)
            {
                return FreeSpinList[FreeSpinList.Count - 1];
            }
            return null;
        }

        private FreeSpin GetFreeSpin(int id)
        {
            foreach (FreeSpin spin in FreeSpinList)
            {
                if (spin.Id == id)
                {
                    return spin;
                }
            }
            return null;
        }

        public int GetCurFreeSpinId()
        {
            FreeSpin freespin = GetCurFreeSpin();
            if (freespin != null)
            {
                return freespin.Id;
            }

            return 0;
        }

        public JsonData GetCurFreeSpinExtraData()
        {
            FreeSpin freespin = GetCurFreeSpin();
            if (freespin != null)
            {
                return freespin.FreeSpinExtraData;
            }

            return null;
        }

        public void SetCurFreeSpinCount(int count)
        {
            FreeSpin freespin = GetCurFreeSpin();

            freespin.FreeSpinCount = count;
        }

        public void RemoveFreeSpin(int freeSpinId)
        {
            for (int i = 0; i < FreeSpinList.Count; i++)
            {
                if (FreeSpinList[i].Id == freeSpinId)
                {
                    FreeSpinList.RemoveAt(i);
                    // Stepping i back after RemoveAt rechecks the element that shifted into this
                    // index, so every entry with that ID is removed, not only the first.
                    i--;
                }
            }
        }

        public void RemoveCurFreeSpin()
        {
            FreeSpin freeSpin = GetCurFreeSpin();
            // Contains also covers the case where no round is current and freeSpin is null.
            if (FreeSpinList.Contains(freeSpin))
            {
                FreeSpinList.Remove(freeSpin);
            }
        }

        /// <summary>
        /// Removes every round whose ChooseFreeSpin is 0, keeping only rounds with a pending
        /// choice.
        /// </summary>
        public void RemoveChooseFreeSpin()
        {
            for (int i = 0; i < FreeSpinList.Count; i++)
            {
                if (FreeSpinList[i].ChooseFreeSpin == 0)
                {
                    FreeSpinList.RemoveAt(i);
                    i--;
                }
            }
        }

        public void ClearFreeSpin()
        {
            if (FreeSpinList.Count != 0)
                FreeSpinList.Clear();
        }
    }
}
