/*
 * Parses one spin for this theme from server JSON. The main constructor reads the hit line win,
 * the bonus count and the bonus features, and when there are at least six features and a nonzero
 * win it moves the part not won on lines into OtherWin. It also rebuilds each column so that
 * symbols spanning several rows appear once. Any awarded free spins are turned into extra data,
 * with ChooseFreeSpin raised and FreeSpinCount cleared, and GetExtraData returns wild_count and
 * free_count for storage.
 */
using System.Collections.Generic;
using LitJson;
namespace TalviVan.liondance
{
using beyondoasis;
using System.Collections.Generic;
    
public class LionDanceSpinResult : SpinResult
{
    public int Bonus_Count { get; private set; }
    public List<BeyondOasisBonusFeature> Bonus_Feature { get; private set; }
    public List<JackpotWin> JackpotWinList { get; set; }
    public long OtherWin { get; private set; }
    public long HitLineWin { get; private set; }
    public int wild_count { get; private set; }
    public int free_count { get; private set; }

    public LionDanceSpinResult(JsonData data, int reSpinCount) : base(data)
    {
        // OtherWin starts at 0 and changes only in the six-feature case.
        this.OtherWin = 0;
        this.HitLineWin = JsonUtil.GetLong(data, "hitline_win");
        this.Bonus_Count = JsonUtil.GetInt(data, "bonus_count");
        this.Bonus_Feature = GetBonus_Feature(data["bonus_features"]);
        // Example: TotalWins 5000 and hitline_win 1200 give OtherWin 3800 and TotalWins 1200, and
        // WinType is then recomputed from 1200 divided by the total bet.
        if (Bonus_Feature.Count>=6 && TotalWins!=0)
        {
            this.OtherWin = this.TotalWins - HitLineWin;
            this.TotalWins = HitLineWin;
            this.WinType = WinTypeHelper.GetWinTypeWithWinRatio((float)(this.TotalWins) / ThemeSession.Instance.TotalBets);
        }
        // The base item list is rebuilt column by column using the current config's row count.
        this.ItemList = GetIemList(this.ItemList);
        // More than one free spin keeps wild_count from the JSON, while exactly one keeps only
        // free_count. In both cases the count moves to free_count and FreeSpinCount becomes 0, so
        // 10 gives free_count 10 and FreeSpinCount 0.
        if (FreeSpinCount > 1)
        {
            this.wild_count = JsonUtil.GetInt(data, "wild_count");
            this.free_count = FreeSpinCount;
            this.ChooseFreeSpin++;
            this.FreeSpinCount = 0;
        }
        else if (FreeSpinCount == 1)
        {
            this.free_count = FreeSpinCount;
            this.ChooseFreeSpin++;
            this.FreeSpinCount = 0;
        }
    }

    /// <summary>
    /// Applies only the free spin conversion; the bonus fields keep their defaults, so
    /// Bonus_Feature stays null here.
    /// </summary>
    public LionDanceSpinResult(JsonData data) : base(data)
    {
        if (FreeSpinCount > 1)
        {
            this.wild_count = JsonUtil.GetInt(data, "wild_count");
            this.free_count = FreeSpinCount;
            this.ChooseFreeSpin++;
            this.FreeSpinCount = 0;
        }
        else if (FreeSpinCount == 1)
        {
            this.free_count = FreeSpinCount;
            this.ChooseFreeSpin++;
            this.FreeSpinCount = 0;
        }
    }

    /// <summary>
    /// Builds a result with no bonus, no jackpot wins and zero extra wins, using empty lists rather
    /// than null.
    /// </summary>
    public LionDanceSpinResult(List<List<Item>> itemList) : base(itemList)
    {
        this.Bonus_Count = 0;
        this.Bonus_Feature = new List<BeyondOasisBonusFeature>();
        this.JackpotWinList = new List<JackpotWin>();
        this.OtherWin = 0;
        this.HitLineWin = 0;
    }

    public LionDanceSpinResult(List<List<Item>> itemList, List<IHitLine> hitLines, long totalWins, int freeSpinCount, int chooseFreeSpin) : base(itemList, hitLines, totalWins, freeSpinCount, chooseFreeSpin)
    {
    }

    /// <summary>
    /// wild_count is 0 whenever it was not read, for example after a single free spin.
    /// </summary>
    public override JsonData GetExtraData()
    {
        var data = new JsonData()
        {
            ["wild_count"] = wild_count, ["free_count"] = free_count
        };
        return data;
    }

    List<List<Item>> GetIemList(List<List<Item>> ItemList)
    {
        List<List<Item>> list = new List<List<Item>>();
        for (int i = 0; i < ItemList.Count; i++)
        {
            int[] itemIdList = TransformJArrayToIntArray(ItemList[i]);
            List<Item> columnItems = GetColumnItems(itemIdList, ThemeConfigPool.GetCurrentConfig().Rows);
            list.Add(columnItems);
        }

        return list;
    }

    /// <summary>
    /// Each entry is an array read as row, column, type and reward. The first two go through
    /// int.Parse, which throws on non-numeric text, and an empty array gives an empty list.
    /// </summary>
    List<BeyondOasisBonusFeature> GetBonus_Feature(JsonData data)
    {
        List<BeyondOasisBonusFeature> list = new List<BeyondOasisBonusFeature>();
        for (int i = 0; i < data.Count; i++)
        {
            JsonData jsonData = data[i];
            BeyondOasisBonusFeature beyondOasisBonusFeature =
                new BeyondOasisBonusFeature(int.Parse(jsonData[0].ToString()),
                    int.Parse(jsonData[1].ToString()), jsonData[2].ToString(), jsonData[3].ToString());
            list.Add(beyondOasisBonusFeature);
        }

        return list;
    }

    /// <summary>
    /// For JACKPOT features only, the item at column col and row row is replaced by the symbol
    /// whose ID is 9 above the current one. The list is changed in place and returned.
    /// </summary>
    List<List<Item>> SpinReplaceFeature(List<List<Item>> itemList)
    {
        if (Bonus_Count == 0)
        {
            return itemList;
        }

        List<List<Item>> list = itemList;
        foreach (BeyondOasisBonusFeature item in Bonus_Feature)
        {
            int row = item.row;
            int col = item.col;
            string type = item.type;
            string reward = item.reward;
            if (type == "JACKPOT")
            {
                Symbol psymbol = SlotsResourcesLoader.GetSymbol(list[col][row].symbol.ItemID + 9);
                list[col][row] = new Item(psymbol);
            }
        }

        return list;
    }

    /// <summary>
    /// In every column except the first and last, each item is replaced by the symbol whose ID is
    /// 12 above it. The edits are made in place on the list passed in.
    /// </summary>
    List<List<Item>> FreeSpinReSetItemList(List<List<Item>> itemList)
    {
        List<List<Item>> list = itemList;
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i == 0 || i == itemList.Count - 1)
            {
                continue;
            }

            for (int j = 0; j < itemList[i].Count; j++)
            {
                Symbol psymbol = SlotsResourcesLoader.GetSymbol(itemList[i][j].symbol.ItemID + 12);
                list[i][j] = new Item(psymbol);
            }
        }

        return list;
    }

    /// <summary>
    /// Walks down the column and adds one Item per run of equal IDs, capping each run at
    /// symbol.Rows. Only the first item gets OffsetRows, the number of its symbol's rows not
    /// covered by the run. Example: IDs [7, 7, 4, 4] with 4 rows, where symbol 7 spans 3 rows and
    /// symbol 4 spans 1, give a first item with OffsetRows 3 - 2 = 1 that advances to row 2,
    /// followed by two single 4 items.
    /// </summary>
    public List<Item> GetColumnItems(int[] columnItems, int rows)
    {
        int i = 0;
        List<Item> list = new List<Item>();
        while (i < rows)
        {
            Symbol symbol = SlotsResourcesLoader.GetSymbol(columnItems[i]);
            Item item = new Item(symbol);
            // ContinousCount counts the run of equal IDs starting at this row.
            int num = ContinousCount(columnItems, i);
            if (num > symbol.Rows)
            {
                num = symbol.Rows;
            }

            if (i == 0)
            {
                item.OffsetRows = item.symbol.Rows - num;
            }

            i += num;
            list.Add(item);
        }

        return list;
    }

    /// <summary>
    /// Counts equal neighbours up to the end of the whole array rather than stopping at the rows
    /// limit; a single element gives 1.
    /// </summary>
    private int ContinousCount(int[] columnItems, int row)
    {
        int num = 1;
        for (; row < columnItems.Length - 1; row++)
        {
            if (columnItems[row] == columnItems[row + 1])
            {
                num++;
            }
            else
            {
                break;
            }
        }

        return num;
    }

    /// <summary>
    /// Copies each item's ItemID, keeping the order.
    /// </summary>
    public int[] TransformJArrayToIntArray(List<Item> array)
    {
        int[] array2 = new int[array.Count];
        for (int i = 0; i < array.Count; i++)
        {
            array2[i] = array[i].symbol.ItemID;
        }

        return array2;
    }
}
}
