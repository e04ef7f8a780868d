/*
 * Turns the server's JSON arrays into Theme and Goods lists, reading each field by key through
 * JsonUtil.
 */
using System.Collections.Generic;
using EvleRio;
using LitJson;

namespace TalviVan
{
    /// <summary>
    /// Builds the lobby's models from the server's lists.
    /// </summary>
    public class MessageBuilder
    {
        public static List<Theme> BuildThemeIconList(JsonData list)
        {
            List<Theme> themes = new List<Theme>();
            // A null list throws on Count; an empty one gives an empty list.
            for (int i = 0; i < list.Count; i++)
            {
                JsonData item = list[i];
                // The arguments are positional, so their order must follow the Theme constructor.
                // tag and game_type default to empty strings; the other fields take JsonUtil's
                // defaults.
                themes.Add(new Theme(
                    JsonUtil.GetInt(item, "id"),
                    JsonUtil.GetString(item, "name"),
                    JsonUtil.GetString(item, "tag", string.Empty),
                    JsonUtil.GetInt(item, "unlock_level"),
                    JsonUtil.GetString(item, "icon_type"),
                    JsonUtil.GetString(item, "playing_name"),
                    JsonUtil.GetJsonData(item, "jackpot"),
                    JsonUtil.GetInt(item, "coming"),
                    JsonUtil.GetString(item, "game_type", string.Empty)));
            }
            return themes;
        }

        public static List<Goods> BuildShopItemList(JsonData list)
        {
            List<Goods> goods = new List<Goods>();
            for (int i = 0; i < list.Count; i++)
            {
                JsonData item = list[i];
                // The price is passed on as text, not parsed.
                goods.Add(new Goods(
                    JsonUtil.GetString(item, "sku_id"),
                    JsonUtil.GetInt(item, "item_id"),
                    JsonUtil.GetString(item, "price"),
                    JsonUtil.GetString(item, "tag", string.Empty),
                    JsonUtil.GetInt(item, "coins")));
            }
            return goods;
        }
    }
}
