// Stands in for the game's server: the commands, each answered from the request, data.json and the player's state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        public const int CodeUnknown = 1;
        public const int CodeNotRegistered = 2;
        public const int CodeBadRequest = 3;
        public const int CodeServerError = 500;
        /// <summary>The client's code for "no daily wheel spin left" (BonusSpinCtrl).</summary>
        public const int CodeNoWheelSpin = 200100;
        public const int CodeTimingNotDue = 200101;

        /// <summary>The show-rule keys PromotionShowRules has; the client drops a promotion with any other.</summary>
        static readonly string[] ShowRuleKeys =
        {
            "open_scenes", "past_time_register", "past_time_last_open", "past_time_last_buy",
            "spin_count", "payment_count", "user_coins",
        };

        readonly Dictionary<string, Func<Connection, JsonObject, Reply>> handlers;
        readonly Random random = new Random();

        Dictionary<string, Func<Connection, JsonObject, Reply>> Handlers()
        {
            return new Dictionary<string, Func<Connection, JsonObject, Reply>>
            {
                { "register", Register },
                { "get_profile", GetProfile },
                { "slots_theme_list", ThemeList },
                { "shop_item_list", ShopItemList },
                { "get_promotion_list", PromotionList },
                { "get_money_box", MoneyBox },
                { "game_config", GameConfig },
                { "facebook_bind", FacebookBind },
                { "collect_timing_bonus", CollectTimingBonus },
                { "daily_wheel_spin", DailyWheelSpin },
                { "slots_enter_theme", SlotsEnterTheme },
                { "slots_spin", SlotsSpin },
                { "slots_feature_game", SlotsFeatureGame },
                { "enter_lobby", Empty },
                { "loading_time", Empty },
                { "bind_fcm", Empty },
                { "echo", Empty },
                { "click_advertisement", Empty },
                { "collect_bonus", CollectBonus },
                { "payment_comeback", PaymentComeback },
            };
        }

        JsonNode Wheel { get { return data["daily_wheel"]; } }
        JsonNode Timing { get { return data["timing_bonus"]; } }

        Player PlayerOf(string deviceId)
        {
            Player p;
            if (players.TryGetValue(deviceId, out p))
            {
                return p;
            }
            JsonNode start = data["new_player"];
            int id = 1001 + players.Count;
            p = new Player
            {
                DeviceId = deviceId,
                UserId = id,
                Name = "Guest" + id,
                Coins = Num(start, "coins"),
                Level = (int)Num(start, "level", 1),
                Exp = Num(start, "exp"),
                ExpFull = Num(start, "exp_full", 2000),
                CreatedAt = Now(),
                TimingBonusDue = Now() + Num(Timing, "first_seconds"),
            };
            players[deviceId] = p;
            Log(string.Format("new player {0} for device '{1}'", id, deviceId));
            return p;
        }

        /// <summary>A new day (UTC) gives the day's wheel spins again.</summary>
        void RefreshWheel(Player p)
        {
            long today = Now() / 86400;
            if (p.WheelDay != today)
            {
                p.WheelDay = today;
                p.WheelSpinsLeft = (int)Num(Wheel, "spins_per_day", 1);
            }
        }

        Reply Register(Connection c, JsonObject args)
        {
            string device = Text(args, "deviceid");
            if (device == "")
            {
                device = Text(args, "unity_deviceid");
            }
            c.Player = PlayerOf(device);
            return Reply.Ok(new JsonObject { ["update_info"] = Clone(data["update_info"]) ?? new JsonObject() });
        }

        Reply GetProfile(Connection c, JsonObject args)
        {
            Player p = c.Player;
            RefreshWheel(p);
            return Reply.Ok(new JsonObject
            {
                ["timing_bonus"] = (int)Math.Max(0, p.TimingBonusDue - Now()),
                ["daily_bonus"] = p.WheelSpinsLeft,
                ["user_info"] = new JsonObject
                {
                    ["user_id"] = p.UserId,
                    ["name"] = p.Name,
                    ["coins"] = p.Coins,
                    ["level"] = p.Level,
                    ["exp"] = p.Exp,
                    ["exp_full"] = p.ExpFull,
                    ["create_seconds"] = Now() - p.CreatedAt,
                    ["spintimes"] = p.SpinTimes,
                    ["paymentcount"] = p.PaymentCount,
                    ["fb_id"] = p.FbId,
                },
            });
        }

        /// <summary>Normal themes get ids 1.., VIP ones 101.. and the name suffixed "VIP".</summary>
        Reply ThemeList(Connection c, JsonObject args)
        {
            JsonNode themes = data["themes"];
            var normal = new JsonArray();
            var vip = new JsonArray();
            foreach (JsonNode t in themes["normal"].AsArray())
            {
                normal.Add(ThemeEntry(normal.Count + 1, t, false));
            }
            foreach (JsonNode t in themes["vip"].AsArray())
            {
                vip.Add(ThemeEntry(101 + vip.Count, t, true));
            }
            return Reply.Ok(new JsonObject { ["normal_theme_list"] = normal, ["vip_theme_list"] = vip });
        }

        static JsonObject ThemeEntry(int id, JsonNode t, bool vip)
        {
            string name = Text(t, "name");
            return new JsonObject
            {
                ["id"] = id,
                ["name"] = vip ? name + "VIP" : name,
                ["tag"] = Text(t, "tag"),
                ["unlock_level"] = (int)Num(t, "unlock_level", 1),
                ["icon_type"] = Text(t, "icon_type", "middle"),
                ["playing_name"] = name,
                ["jackpot"] = Clone(t["jackpot"]) ?? new JsonObject(),
                ["coming"] = 0,
                ["game_type"] = Text(t, "game_type", "slots"),
            };
        }

        Reply ShopItemList(Connection c, JsonObject args)
        {
            var items = new JsonArray();
            foreach (JsonNode item in data["shop_items"].AsArray())
            {
                items.Add(new JsonObject
                {
                    ["sku_id"] = Text(item, "sku_id"),
                    ["item_id"] = (int)Num(item, "item_id"),
                    ["price"] = Text(item, "price"),
                    ["tag"] = Text(item, "tag"),
                    ["coins"] = (int)Num(item, "coins"),
                });
            }
            return Reply.Ok(new JsonObject { ["shop_items"] = items });
        }

        Reply PromotionList(Connection c, JsonObject args)
        {
            return Reply.Ok(new JsonObject
            {
                ["promotions"] = Clone(data["promotions"]) ?? new JsonArray(),
                ["display_groups"] = Clone(data["display_groups"]) ?? new JsonArray(),
            });
        }

        /// <summary>reset_time: seconds until the piggy bank's period (reset_period_seconds) ends.</summary>
        Reply MoneyBox(Connection c, JsonObject args)
        {
            JsonNode box = data["money_box"];
            long period = Num(box, "reset_period_seconds", 7 * 86400);
            return Reply.Ok(new JsonObject
            {
                ["sku_id"] = Text(box, "sku_id"),
                ["item_id"] = (int)Num(box, "item_id"),
                ["value"] = box["value"].GetValue<double>(),
                ["coins"] = Num(box, "coins"),
                ["reset_time"] = (int)(period - Now() % period),
            });
        }

        /// <summary>The VIP jackpots grow by their per-second step from the server's start.</summary>
        Reply GameConfig(Connection c, JsonObject args)
        {
            JsonNode conf = data["game_config"];
            long elapsed = Now() - startedAt;
            var vip = new JsonObject();
            foreach (string tier in new[] { "mini", "major", "grand" })
            {
                JsonArray pair = conf["vipjackpot"][tier].AsArray();
                long step = pair[1].GetValue<long>();
                vip[tier] = new JsonArray(pair[0].GetValue<long>() + step * elapsed, step);
            }
            long facebookReward = Num(data, "facebook_reward");
            return Reply.Ok(new JsonObject
            {
                ["daily_wheel_config"] = Clone(Wheel["config"]),
                ["vipjackpot"] = vip,
                ["ad_reward"] = Num(conf, "ad_reward"),
                ["ad_switch"] = Clone(conf["ad_switch"]) ?? new JsonArray(),
                ["facebook_reward"] = facebookReward,
                ["facebook"] = new JsonObject { ["bindrewards"] = facebookReward },
                ["timging_bonus_reward"] = Num(Timing, "reward"),
                ["update_app_coins"] = Num(data["update_info"], "update_app_coins"),
                ["spin_time_out"] = (int)Num(conf, "spin_time_out", 25),
                ["slow_message_time"] = (int)Num(conf, "slow_message_time", 2),
            });
        }

        /// <summary>The reward is offered on the player's first bind only, and paid when it is collected (collect_bonus).</summary>
        Reply FacebookBind(Connection c, JsonObject args)
        {
            Player p = c.Player;
            string fbId = Text(args, "facebook_id");
            if (fbId == "")
            {
                return Reply.Error(CodeBadRequest, "facebook_id missing");
            }
            long reward = p.FbId == "" ? Num(data, "facebook_reward") : 0;
            p.FbId = fbId;
            string name = Text(args, "facebook_name");
            if (name != "")
            {
                p.Name = name;
            }
            p.FacebookReward += reward;
            return Reply.Ok(new JsonObject { ["user_id"] = p.UserId, ["facebook_reward"] = reward });
        }

        Reply CollectTimingBonus(Connection c, JsonObject args)
        {
            Player p = c.Player;
            long now = Now();
            if (now < p.TimingBonusDue)
            {
                return Reply.Error(CodeTimingNotDue, string.Format("timing bonus due in {0} s", p.TimingBonusDue - now));
            }
            long reward = Num(Timing, "reward");
            long interval = Num(Timing, "interval_seconds", 3 * 3600);
            p.Coins += reward;
            p.TimingBonusDue = now + interval;
            return Reply.Ok(new JsonObject { ["reward"] = reward, ["timing"] = interval });
        }

        /// <summary>A watched ad's reward (bonus_type "ad"), the game config's ad_reward, or the Facebook bind's reward, once.</summary>
        Reply CollectBonus(Connection c, JsonObject args)
        {
            Player p = c.Player;
            switch (Text(args, "bonus_type"))
            {
                case "ad":
                    p.Coins += Num(data["game_config"], "ad_reward");
                    break;
                case "facebook_reward":
                    p.Coins += p.FacebookReward;
                    p.FacebookReward = 0;
                    break;
                default:
                    return Reply.Error(CodeBadRequest, "unknown bonus_type " + Text(args, "bonus_type"));
            }
            return Reply.Ok(new JsonObject { ["coins"] = p.Coins });
        }

        /// <summary>
        /// A store purchase: the goods of item_id (shop item, promotion sale item or piggy bank) are
        /// paid when the request carries the store's receipt.
        /// </summary>
        Reply PaymentComeback(Connection c, JsonObject args)
        {
            long itemId = Num(args, "item_id");
            JsonNode goods = data["shop_items"].AsArray()
                .Concat(data["promotions"].AsArray().SelectMany(p => p["sale_items"].AsArray()))
                .Append(data["money_box"])
                .FirstOrDefault(g => Num(g, "item_id") == itemId);
            if (goods == null || Text(args, "purchase") == "")
            {
                return Reply.Error(CodeBadRequest, "no receipt for item " + itemId);
            }
            Player p = c.Player;
            p.Coins += Num(goods, "coins") + Num(goods, "sale_coins");
            p.PaymentCount++;
            return Reply.Ok(new JsonObject { ["coins"] = p.Coins, ["purchase_type"] = Text(args, "purchase_type") });
        }

        /// <summary>
        /// Pays the wheel slot it stops on, the check-in reward of the player's spin day and the
        /// level reward; the client adds the three up (DreamWheel.GetWheelWins).
        /// </summary>
        Reply DailyWheelSpin(Connection c, JsonObject args)
        {
            Player p = c.Player;
            RefreshWheel(p);
            if (p.WheelSpinsLeft <= 0)
            {
                return Reply.Error(CodeNoWheelSpin, "no daily wheel spin left");
            }
            p.WheelSpinsLeft--;
            if (p.WheelSpinsLeft == Num(Wheel, "spins_per_day", 1) - 1) // the day's first spin
            {
                p.CheckInDays++;
            }
            JsonArray config = Wheel["config"].AsArray();
            int position = random.Next(config.Count);
            long fall = config[position].GetValue<long>();
            JsonArray days = Wheel["days_rewards"].AsArray();
            long dayReward = days.Count == 0 ? 0 : days[(p.CheckInDays - 1) % days.Count].GetValue<long>();
            long levelReward = p.Level * Num(Wheel, "level_reward_per_level");
            p.Coins += fall + dayReward + levelReward;
            return Reply.Ok(new JsonObject
            {
                ["position"] = position,
                ["days_rewards"] = dayReward,
                ["level_rewards"] = levelReward,
                ["wheel_fall_bonus"] = fall,
                ["checkindays"] = p.CheckInDays,
                ["level"] = p.Level,
            });
        }

        Reply Empty(Connection c, JsonObject args)
        {
            return Reply.Ok(new JsonObject());
        }

        /// <summary>Warns at start about promotions the client would drop (PromotionData.IsPromotionEffective).</summary>
        void CheckPromotions()
        {
            JsonArray promotions = data["promotions"] as JsonArray ?? new JsonArray();
            foreach (JsonNode promotion in promotions)
            {
                JsonObject rules = promotion["show_rules"] as JsonObject;
                string[] unknown = rules == null ? new[] { "(no show_rules)" }
                    : rules.Select(r => r.Key).Where(k => !ShowRuleKeys.Contains(k)).ToArray();
                if (unknown.Length > 0 || !(promotion["sale_items"] is JsonArray))
                {
                    Log(string.Format("data: the client drops promotion '{0}' ({1})", Text(promotion, "name"),
                        unknown.Length > 0 ? string.Join(", ", unknown) : "no sale_items"));
                }
            }
        }

        static JsonNode Clone(JsonNode node)
        {
            return node == null ? null : node.DeepClone();
        }

        /// <summary>A string value as it is; any other value as its JSON text; def when absent.</summary>
        static string Text(JsonNode node, string key, string def = "")
        {
            JsonNode v = node == null ? null : node[key];
            if (v == null)
            {
                return def;
            }
            string s;
            return v is JsonValue && v.AsValue().TryGetValue(out s) ? s : v.ToJsonString();
        }

        static long Num(JsonNode node, string key, long def = 0)
        {
            JsonNode v = node == null ? null : node[key];
            return v == null ? def : v.GetValue<long>();
        }
    }
}
