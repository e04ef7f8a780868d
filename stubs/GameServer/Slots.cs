// Stands in for the game's server: the slot theme commands (entering a theme, spins, feature games).
// A theme's size, lines and symbols come from its own bundle (Bundles/slots/<theme>/), its pays from paytables/<theme>.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>A theme as its normal config and symbol table describe it.</summary>
        class SlotTheme
        {
            /// <summary>The bundle's name, e.g. "wolves" (for "Wolves" and "WolvesVIP").</summary>
            public string Name;
            public int Rows;
            public int Columns;
            /// <summary>spinLines: for each line (line 1 first) the row it takes in each column.</summary>
            public int[][] Lines;
            /// <summary>For each column the symbol table's ids less that column's rotation.symbols, as the client draws.</summary>
            public int[][] ReelSymbols;
            /// <summary>rotation.single_symbols: at most one of each a column.</summary>
            public HashSet<int> Single;
        }

        readonly Dictionary<string, SlotTheme> slotThemes = new Dictionary<string, SlotTheme>();

        /// <summary>The name the client sends, lower-cased and without "vip" (Theme.GetThemeNameNotVIP).</summary>
        static string BundleName(string themeName)
        {
            string name = themeName.ToLowerInvariant();
            return name.EndsWith("vip") ? name.Substring(0, name.Length - 3) : name;
        }

        /// <summary>The theme read from slots__t__t_normal and slots__t__symbol in its bundle, or null when it has none.</summary>
        SlotTheme SlotThemeOf(string themeName)
        {
            string name = BundleName(themeName);
            SlotTheme t;
            if (slotThemes.TryGetValue(name, out t))
            {
                return t;
            }
            string dir = Path.Combine(bundlesDir, "slots", name);
            string configFile = Path.Combine(dir, string.Format("slots__{0}__{0}_normal.json", name));
            string symbolFile = Path.Combine(dir, string.Format("slots__{0}__symbol.json", name));
            if (name == "" || !File.Exists(configFile) || !File.Exists(symbolFile))
            {
                return null;
            }
            JsonNode config = JsonNode.Parse(File.ReadAllText(configFile));
            int[] ids = JsonNode.Parse(File.ReadAllText(symbolFile))["symbols"].AsArray().Select(s => (int)Num(s, "id")).ToArray();
            JsonNode rotation = config["rotation"];
            t = new SlotTheme
            {
                Name = name,
                Rows = (int)Num(config, "rows"),
                Columns = (int)Num(config, "columns"),
                Lines = IntArrays(config["spinLines"]),
                Single = new HashSet<int>(Ints(rotation["single_symbols"])),
            };
            if (t.Lines.Length == 0)
            {
                t.Lines = AllLines(t.Rows, t.Columns);
            }
            int[][] left = IntArrays(rotation["symbols"]);
            t.ReelSymbols = new int[t.Columns][];
            for (int c = 0; c < t.Columns; c++)
            {
                t.ReelSymbols[c] = ids.Except(c < left.Length ? left[c] : new int[0]).ToArray();
            }
            slotThemes[name] = t;
            return t;
        }

        /// <summary>
        /// The theme's pay table, paytables/&lt;theme&gt;.json beside the program: wild, scatter,
        /// free_spins by scatter count, pays by symbol and line length,
        /// reply: keys every drawn result carries, line_wins: the key of its line wins,
        /// spin_list: replies are lists of spins; choose_free_spins (by scatter count), choices, dice and
        /// super_free_spins: the free spins the player chooses (SlotsFeatureGame); bonus_games: the coins a
        /// chosen game_type pays.
        /// </summary>
        JsonNode PayTable(SlotTheme t)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "paytables", t.Name + ".json");
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) : null;
        }

        long[] BetsList()
        {
            return data["slots"]["bets_list"].AsArray().Select(b => b.GetValue<long>()).ToArray();
        }

        /// <summary>free_spin_info lists the batches still to play; a pending batch makes the client start in free spins.</summary>
        Reply SlotsEnterTheme(Connection c, JsonObject args)
        {
            string themeName = Text(args, "theme_name");
            SlotTheme t = SlotThemeOf(themeName);
            if (t == null)
            {
                return Reply.Error(CodeBadRequest, "no theme " + themeName);
            }
            var freeSpins = new JsonArray();
            foreach (FreeSpinBatch b in c.Player.FreeSpins.Where(b => b.Theme == t.Name))
            {
                freeSpins.Add(new JsonObject
                {
                    ["id"] = b.Id,
                    ["free_spin_count"] = b.Count,
                    ["free_spin_left"] = b.Left,
                    ["choose_free_spin"] = b.Choose,
                    ["total_bets"] = b.TotalBets,
                    ["extra_data"] = b.Extra.DeepClone(),
                });
            }
            return Reply.Ok(new JsonObject
            {
                ["theme_name"] = themeName,
                ["bets_list"] = Clone(data["slots"]["bets_list"]),
                // A hit line's rewards are in line bets: total_bets / multiplier.
                ["multiplier"] = Math.Max(1, t.Lines.Length),
                // The jackpot info that the theme's drawn results carry (its pay table's reply), else none.
                ["jackpot_info"] = Clone(PayTable(t)?["reply"]?["jackpot_info"]) ?? new JsonObject(),
                ["free_spin_info"] = freeSpins,
            });
        }

        /// <summary>
        /// A paid spin takes total_bets; a free spin (is_free_spin 1) uses one spin of the batch free_spin_id
        /// at that batch's bet. The result is drawn and paid here, or is the request's test_data when that
        /// holds a spin result (item_list ...), paid its total_wins. Free spins won open a new batch.
        /// </summary>
        Reply SlotsSpin(Connection c, JsonObject args)
        {
            Player p = c.Player;
            string themeName = Text(args, "theme_name");
            SlotTheme t = SlotThemeOf(themeName);
            if (t == null)
            {
                return Reply.Error(CodeBadRequest, "no theme " + themeName);
            }
            bool free = Num(args, "is_free_spin") == 1;
            FreeSpinBatch batch = null;
            long bet;
            if (free)
            {
                int id = (int)Num(args, "free_spin_id");
                batch = p.FreeSpins.FirstOrDefault(b => b.Id == id && b.Theme == t.Name);
                if (batch == null || batch.Left <= 0)
                {
                    return Reply.Error(CodeBadRequest, "no free spin left in batch " + id);
                }
                bet = batch.TotalBets;
            }
            else
            {
                bet = Num(args, "total_bets");
                if (!BetsList().Contains(bet))
                {
                    return Reply.Error(CodeBadRequest, "no such bet " + bet);
                }
                if (p.Coins < bet)
                {
                    return Reply.Error(CodeBadRequest, "not enough coins");
                }
            }

            JsonObject test = args["test_data"] as JsonObject;
            JsonObject result;
            long wins;
            if (test != null && (test["item_list"] != null || test["spin_list"] != null))
            {
                result = (JsonObject)test.DeepClone();
                wins = Num(result, "total_wins");
                // The client reads each spin's win type from its own win_ratio: the reply's and each of its spin_list.
                foreach (JsonObject s in Spins(result).Append(result))
                {
                    if (s["win_ratio"] == null)
                    {
                        s["win_ratio"] = (double)Num(s, "total_wins") / bet;
                    }
                }
                // A single spin's jackpots (jackpot_list) are paid beside its total_wins, as the client adds them.
                if (result["jackpot_list"] is JsonArray jackpots && result["spin_list"] == null)
                {
                    wins += jackpots.Sum(j => Num(j, "jackpot_coins"));
                }
            }
            else
            {
                JsonNode table = PayTable(t);
                result = DrawSpin(t, table, bet, out wins);
                // spin_list: the theme reads every reply as a list of spins (a spin and its re-spins).
                if (table != null && table["spin_list"] != null)
                {
                    result = new JsonObject { ["spin_list"] = new JsonArray(result), ["total_wins"] = wins };
                }
            }
            // In a list of spins, the spin that wins free spins carries them.
            JsonObject spin = Spins(result).FirstOrDefault(s => Num(s, "free_spin_count") > 0 || Num(s, "choose_free_spin") > 0) ?? result;
            int won = (int)Num(spin, "free_spin_count");
            int choose = (int)Num(spin, "choose_free_spin");

            // The result stands: only now is the player's state changed.
            if (free)
            {
                batch.Left--;
            }
            else
            {
                p.Coins -= bet;
                p.SpinTimes++;
            }
            if (won > 0 || choose > 0)
            {
                var prize = new FreeSpinBatch { Id = p.NextFreeSpinId++, Theme = t.Name, Count = won, Left = won, Choose = choose, TotalBets = bet,
                    Super = Text(spin, "supper_free_spin", "False") != "False", Extra = (JsonObject)spin.DeepClone() };
                p.FreeSpins.Add(prize);
                spin["free_spin_id"] = prize.Id;
            }
            p.FreeSpins.RemoveAll(b => b.Left <= 0 && b.Choose <= 0);
            p.Coins += wins;
            result["exp_info"] = GainExp(c, free ? 0 : bet);
            result["spintimes"] = p.SpinTimes;
            foreach (JsonObject s in Spins(result))
            {
                s["coins"] = p.Coins;
            }
            result["coins"] = p.Coins;
            // A fast-cash reel's hit (fast_cash) is paid after the reply's balance: the client adds it itself.
            p.Coins += Num(result["fast_cash"], "jackpot_coins");
            return Reply.Ok(result);
        }

        /// <summary>The spins of a reply: those of its spin_list, else the reply itself.</summary>
        static IEnumerable<JsonObject> Spins(JsonObject result)
        {
            return result["spin_list"] is JsonArray list ? list.OfType<JsonObject>() : new[] { result };
        }

        /// <summary>
        /// select_free_spins: the batch free_spin_id is to play free_spin_count spins, or, by its game_type,
        /// is cashed in ("settlement") or played as that many super free spins ("super_free_spin"). The pay
        /// table's choices, dice and super_free_spins answer the themes' own choices.
        /// </summary>
        Reply SlotsFeatureGame(Connection c, JsonObject args)
        {
            string feature = Text(args, "feature_game");
            if (feature != "select_free_spins")
            {
                return Reply.Error(CodeBadRequest, "unknown feature_game " + feature);
            }
            int id = (int)Num(args, "free_spin_id");
            int count = (int)Num(args, "free_spin_count");
            SlotTheme t = SlotThemeOf(Text(args, "theme_name"));
            // A request without free_spin_id is about the theme's batch in play.
            FreeSpinBatch batch = t == null ? null : c.Player.FreeSpins.FirstOrDefault(b => b.Theme == t.Name
                && (id != 0 ? b.Id == id : b.Left > 0 || b.Choose > 0));
            if (batch == null)
            {
                return Reply.Error(CodeBadRequest, "no free spin batch " + id + " to play " + count);
            }
            JsonNode table = PayTable(t);
            if (Text(args, "game_type") == "settlement")
            {
                // Cashed in: 5 to 250 times 1/40 of the bet for each spin left, as the client's panel offers.
                long prize = batch.TotalBets / 40 * batch.Left * random.Next(5, 251);
                c.Player.FreeSpins.Remove(batch);
                c.Player.Coins += prize;
                return Reply.Ok(new JsonObject { ["totalwins"] = prize });
            }
            // bonus_games: a game_type that pays a bonus of [min, max] times the bet; the batch stays to be chosen.
            if (table != null && table["bonus_games"]?[Text(args, "game_type")] is JsonArray bonus)
            {
                long prize = batch.TotalBets * random.Next(Ints(bonus)[0], Ints(bonus)[1] + 1);
                c.Player.Coins += prize;
                return Reply.Ok(new JsonObject { ["totalwins"] = prize });
            }
            if (count == 0 && table != null && table["dice"] != null)
            {
                return DiceBonus(c, batch, Ints(table["dice"]));
            }
            var reply = new JsonObject();
            // choices: the counts offered with their wild multipliers; 0 (the random pick) draws one.
            if (table != null && table["choices"] is JsonObject choices)
            {
                if (count == 0)
                {
                    count = int.Parse(choices.ElementAt(random.Next(choices.Count)).Key);
                }
                List<int> multipliers = Ints(choices[count.ToString()]).ToList();
                if (batch.Super)
                {
                    // Super free spins: more spins, without the lowest multiplier.
                    count += (int)Num(table, "super_free_spins");
                    multipliers.RemoveAt(0);
                }
                reply["wild_multipliers"] = new JsonArray(multipliers.Select(m => (JsonNode)m).ToArray());
            }
            if (count <= 0)
            {
                return Reply.Error(CodeBadRequest, "no free spin batch " + id + " to play " + count);
            }
            batch.Choose = 0;
            batch.Count = count;
            batch.Left = count;
            reply["free_spin_id"] = batch.Id;
            reply["free_spin_count"] = count;
            return Reply.Ok(reply);
        }

        /// <summary>
        /// The dice bonus chosen instead of free spins (Fortune88): a round of three stages, then the centre
        /// die's roll; a roll is 3 x 3 dice (1 wins) around the centre one. A stage rolls until a roll wins no
        /// new die: a die that won is held (stays 1) while the others roll again. The client lets its held dice
        /// go as the stage's last roll starts, so that roll wins none. A stage pays the prize of its winning
        /// dice: dice[n - 1] in 1/30 of the bet for n dice.
        /// </summary>
        Reply DiceBonus(Connection c, FreeSpinBatch batch, int[] prizes)
        {
            var round = new JsonArray();
            long wins = 0;
            for (int stage = 0; stage <= 3; stage++)
            {
                var rolls = new JsonArray();
                var dice = new int[9];
                int won = 0, before;
                do
                {
                    before = won;
                    var roll = new JsonArray(new JsonArray(), new JsonArray(), new JsonArray());
                    for (int i = 0; i < 9; i++)
                    {
                        if (dice[i] == 0 && random.Next(4) == 0)
                        {
                            dice[i] = 1;
                            won += i == 4 ? 0 : 1;
                        }
                        roll[i / 3].AsArray().Add(dice[i]);
                    }
                    rolls.Add(roll);
                } while (stage < 3 && won > before);
                wins += stage < 3 && won > 0 ? (long)(batch.TotalBets / 30d * prizes[won - 1]) : 0;
                round.Add(stage < 3 ? rolls : rolls[0].DeepClone());
            }
            c.Player.FreeSpins.Remove(batch);
            c.Player.Coins += wins;
            return Reply.Ok(new JsonObject { ["dice_count"] = 1, ["item_list"] = new JsonArray(round), ["total_wins"] = wins });
        }

        /// <summary>
        /// Draws each cell from its column's symbols (a single symbol once a column) and pays each line
        /// left to right: the wild stands for any symbol but the scatter, and leading wilds pay as wilds
        /// when that pays more. Scatters, counted by column (by cell where scatter_count is "cells"), win free spins.
        /// </summary>
        JsonObject DrawSpin(SlotTheme t, JsonNode table, long bet, out long wins)
        {
            var grid = new int[t.Columns][];
            for (int c = 0; c < t.Columns; c++)
            {
                int[] reel = t.ReelSymbols[c];
                int[] plain = reel.Where(id => !t.Single.Contains(id)).ToArray();
                var singles = new HashSet<int>();
                grid[c] = new int[t.Rows];
                for (int r = 0; r < t.Rows; r++)
                {
                    int id = reel[random.Next(reel.Length)];
                    if (t.Single.Contains(id) && !singles.Add(id))
                    {
                        id = plain[random.Next(plain.Length)];
                    }
                    grid[c][r] = id;
                }
            }

            int wild = (int)Num(table, "wild", -1);
            int scatter = (int)Num(table, "scatter", -1);
            int lines = Math.Max(1, t.Lines.Length);
            var hits = new JsonArray();
            wins = 0;
            for (int i = 0; i < t.Lines.Length; i++)
            {
                int symbol = -1, length = 0, wilds = 0;
                for (int c = 0; c < t.Columns; c++)
                {
                    int id = grid[c][t.Lines[i][c]];
                    if (id == scatter || (id != wild && symbol >= 0 && id != symbol))
                    {
                        break;
                    }
                    if (id == wild && symbol < 0)
                    {
                        wilds++;
                    }
                    else if (id != wild)
                    {
                        symbol = id;
                    }
                    length++;
                }
                long pay = Pay(table, symbol, length);
                int item = symbol;
                long wildPay = Pay(table, wild, wilds);
                if (symbol < 0 || wildPay > pay)
                {
                    pay = wildPay;
                    item = wild;
                    length = wilds;
                }
                if (pay > 0)
                {
                    hits.Add(new JsonArray(i + 1, item, length, pay));
                    wins += pay * bet / lines;
                }
            }

            // scatter_count "cells": the theme counts every scatter shown, not the columns that show one.
            int scatters = Text(table, "scatter_count") == "cells"
                ? grid.Sum(column => column.Count(id => id == scatter))
                : grid.Count(column => column.Contains(scatter));
            var itemList = new JsonArray();
            foreach (int[] column in grid)
            {
                itemList.Add(new JsonArray(column.Select(id => (JsonNode)id).ToArray()));
            }
            var result = new JsonObject
            {
                ["item_list"] = itemList,
                ["hit_lines"] = hits,
                ["total_wins"] = wins,
                ["win_ratio"] = (double)wins / bet,
            };
            // reply: the theme's own keys that every drawn result carries (e.g. an empty feature list).
            if (table != null && table["reply"] is JsonObject extra)
            {
                foreach (var field in extra)
                {
                    result[field.Key] = field.Value == null ? null : field.Value.DeepClone();
                }
            }
            // line_wins: the key the theme reads the line wins under, apart from its feature wins.
            if (table != null && table["line_wins"] != null)
            {
                result[Text(table, "line_wins")] = wins;
            }
            long freeSpins = Num(table == null ? null : table["free_spins"], scatters.ToString());
            if (freeSpins > 0)
            {
                result["free_spin_count"] = freeSpins;
            }
            // choose_free_spins: the theme lets the player choose the free spins these scatters win.
            long choose = Num(table == null ? null : table["choose_free_spins"], scatters.ToString());
            if (choose > 0)
            {
                result["choose_free_spin"] = choose;
            }
            return result;
        }

        /// <summary>The line's pay in line bets; 0 for no pay.</summary>
        static long Pay(JsonNode table, int symbol, int length)
        {
            JsonNode pays = table == null ? null : table["pays"];
            return symbol < 0 || pays == null ? 0 : Num(pays[symbol.ToString()], length.ToString());
        }

        /// <summary>
        /// A paid spin earns one exp per bet_per_exp coins bet; each level up pays the new level times
        /// reward_per_level and is also pushed as a user_levelup broadcast after the reply.
        /// </summary>
        JsonObject GainExp(Connection c, long bet)
        {
            Player p = c.Player;
            JsonNode conf = data["slots"];
            long rewards = 0;
            p.Exp += bet / Math.Max(1, Num(conf, "bet_per_exp", 100));
            while (p.Exp >= p.ExpFull)
            {
                p.Exp -= p.ExpFull;
                p.Level++;
                p.ExpFull += Num(conf, "exp_full_step", 1000);
                rewards += p.Level * Num(conf, "reward_per_level");
            }
            p.Coins += rewards;
            var info = new JsonObject { ["lev"] = p.Level, ["exp"] = p.Exp, ["fullexp"] = p.ExpFull, ["rewards"] = rewards };
            if (rewards > 0)
            {
                c.Pushes.Add(new JsonObject
                {
                    ["cmd"] = "user_levelup",
                    ["code"] = 0,
                    ["msg"] = "",
                    ["identifier"] = "broadcast",
                    ["data"] = info.DeepClone(),
                });
            }
            return info;
        }

        static int[] Ints(JsonNode node)
        {
            return node == null ? new int[0] : node.AsArray().Select(v => v.GetValue<int>()).ToArray();
        }

        static int[][] IntArrays(JsonNode node)
        {
            return node == null ? new int[0][] : node.AsArray().Select(Ints).ToArray();
        }

        /// <summary>
        /// An empty spinLines (an all-line theme) makes every combination of rows a line, numbered as the
        /// client's SlotsLines does: line n + 1 takes the digits of n in base rows, the last column lowest.
        /// </summary>
        static int[][] AllLines(int rows, int columns)
        {
            int count = (int)Math.Pow(rows, columns);
            return Enumerable.Range(0, count)
                .Select(n => Enumerable.Range(0, columns).Select(c => n / (int)Math.Pow(rows, columns - 1 - c) % rows).ToArray())
                .ToArray();
        }
    }
}
