using System.Collections.Generic;
using LitJson;

namespace TalviVan
{
    /// <summary>
    /// A theme's "&lt;prefix&gt;symbol" text asset: {"symbols": [{"id", "image", "rows", "animation",
    /// "appear_animation", "zindex", "sound", "priority", "remove", "animation_order"}, ...]}.
    /// </summary>
    public class SymbolConfig
    {
        private readonly List<Symbol> symbols = new List<Symbol>();

        public SymbolConfig(string json)
        {
            JsonData list = JsonMapper.ToObject(json)["symbols"];
            for (int i = 0; i < list.Count; i++)
            {
                JsonData s = list[i];
                symbols.Add(new Symbol(
                    JsonUtil.GetInt(s, "id"),
                    JsonUtil.GetString(s, "image"),
                    JsonUtil.GetInt(s, "rows", 1),
                    JsonUtil.GetString(s, "animation"),
                    JsonUtil.GetString(s, "appear_animation"),
                    JsonUtil.GetInt(s, "zindex"),
                    JsonUtil.GetString(s, "sound"),
                    JsonUtil.GetInt(s, "priority"),
                    JsonUtil.GetInt(s, "remove"),
                    JsonUtil.GetInt(s, "animation_order")));
            }
        }

        /// <summary>
        /// The symbol with this id, or null.
        /// </summary>
        public Symbol GetSymbol(int itemId)
        {
            return symbols.Find(s => s.ItemID == itemId);
        }

        public List<Symbol> GetSymbolList()
        {
            return symbols;
        }

        /// <summary>
        /// The symbols that have an animation.
        /// </summary>
        public List<Symbol> GetSymbolAnimationList()
        {
            return symbols.FindAll(s => !string.IsNullOrEmpty(s.AnimationName));
        }

        public void Clear()
        {
            symbols.Clear();
        }
    }
}
