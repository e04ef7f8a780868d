/*
 * Reads a slot theme's settings from two JSON resources, one for normal play and one for free
 * spins, and turns each into a ThemeConfig with its UI, reel rotation, symbol rotation and pay
 * table data. A lazily created single instance holds both configs. LoadThemeConfig fills them, and
 * GetCurrentConfig later returns the one that matches the session's free-spin state. Parsing is
 * split into small helpers that turn nested JSON arrays into int arrays, position lists or string
 * arrays. Missing optional keys get defaults, while required keys are indexed directly.
 */
using static TalviVan.SlotsResourcesLoader;
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System.Collections;

namespace TalviVan {
    public class ThemeConfigPool
    {
        /// <summary>
        /// Backing field for the single shared instance. GetCurrentConfig reads it directly.
        /// </summary>
        private static ThemeConfigPool _instance;

        /// <summary>
        /// Created on the first read. The setter is private, so only this class can replace the
        /// instance.
        /// </summary>
        public static ThemeConfigPool Instance {
            get {
                if(_instance == null) {
                    _instance = new ThemeConfigPool();
                }
                return _instance;
            }
            private set {
                _instance = value;
            }
        }

        /// <summary>
        /// Needs Instance to have been read and LoadThemeConfig to have run first: this reads the
        /// static field without creating it, so an earlier call would dereference null or return an
        /// unloaded config.
        /// </summary>
        public static ThemeConfig GetCurrentConfig() {
            if (ThemeSession.Instance.IsFreeSpin()) {
                return _instance.freeThemeConfig;
            }
            else {
                return _instance.normalThemeConfig;
            }
        }

        public ThemeConfig freeThemeConfig;       
        public ThemeConfig normalThemeConfig;
        
        /// <summary>
        /// The resource key repeats the lowercased theme name. For example, theme "Gold" with type
        /// "free" gives "slots__gold__gold_free". Any type other than "normal" fills
        /// freeThemeConfig.
        /// </summary>
        void LoadJson(string type)
        {
            var themeName = EvleRio.ThemeManager.GetInstance().GetThemeNameNotVIP().ToLower();
            Debug.Log("theme name:" + themeName);
            var path = string.Format("slots__{0}__{1}_{2}", themeName, themeName, type);

            if (type == "normal") {
                normalThemeConfig = BuildThemeConfig(ThemeResourcesLoader.GetJsonData(path));
            }
            else {
                freeThemeConfig = BuildThemeConfig(ThemeResourcesLoader.GetJsonData(path));
            }
        }

        /// <summary>
        /// Loads normal first, then free. Calling it again rebuilds and replaces both configs for
        /// whatever theme is current at that moment.
        /// </summary>
        public void LoadThemeConfig() {
            LoadJson("normal");
            LoadJson("free");
        }

        /// <summary>
        /// The keys name, rows, columns, UI, rotation and spinLines are indexed directly, so the
        /// JSON must contain them. The other keys go through JsonUtil with defaults: playing_name
        /// falls back to "_", the frame offsets to 0 and ViewMask to empty. animationNames stays an
        /// empty array when the key is absent. The (int) casts on rows and columns need JSON
        /// integers, not strings.
        /// </summary>
        private ThemeConfig BuildThemeConfig(JsonData data) {
            var animationNames = new string[] { };
            if (((IDictionary)data).Contains("animationNames")) {
                animationNames = GetStringArray(data["animationNames"]);
            }

            var playingName = JsonUtil.GetString(data, "playing_name", "_");
            return new ThemeConfig(
                        data["name"].ToString(),
                        playingName,
                        JsonUtil.GetJsonData(data, "resolution"),
                        (int)data["rows"],
                        (int)data["columns"],
                        GetUI(data["UI"]),
                        GetRotation(data["rotation"]),
                        data["spinLines"],
                        JsonUtil.GetJsonData(data, "playings"),
                        animationNames,
                        JsonUtil.GetFloat(data, "FrameOffsetX", 0),
                        JsonUtil.GetFloat(data, "FrameOffsetY", 0),
                        JsonUtil.GetJsonData(data, "PayTables"),
                        JsonUtil.GetJsonData(data, "TopTextColor"),
                        GetRotationType(JsonUtil.GetString(data, "rotation_type")),
                        GetSymbolRotationConfig(JsonUtil.GetJsonData(data, "symbol_rotation")),
                        JsonUtil.GetJsonData(data, "rotation_parameter"),
                        JsonUtil.GetString(data, "ViewMask", string.Empty),
                        JsonUtil.GetJsonData(data, "fastcash")
                        );
        }

        /// <summary>
        /// item_height and item_width are parsed from their string form, so either JSON numbers or
        /// numeric strings work. The other four blocks are optional and come out as null, or as an
        /// empty list for unit_groups, when absent.
        /// </summary>
        private Rotation GetRotation(JsonData data) {
            return new Rotation() {
                Symbols = GetArrays(JsonUtil.GetJsonData(data, "symbols")),
                Item_height = float.Parse(data["item_height"].ToString()),
                Item_width = float.Parse(data["item_width"].ToString()),
                Panel_groups = GetArrays(JsonUtil.GetJsonData(data, "panel_groups")),
                SingleSymbols = GetArray(JsonUtil.GetJsonData(data, "single_symbols")),
                unit_groups = GetUnitGroup(JsonUtil.GetJsonData(data, "unit_groups"))
            };
        }

        /// <summary>
        /// Same field mapping as GetRotation. It is applied to the rotation block nested inside
        /// symbol_rotation.
        /// </summary>
        private Rotation GetSymbolRotation(JsonData data) {
            return new Rotation() {
                Symbols = GetArrays(JsonUtil.GetJsonData(data, "symbols")),
                Item_height = float.Parse(data["item_height"].ToString()),
                Item_width = float.Parse(data["item_width"].ToString()),
                Panel_groups = GetArrays(JsonUtil.GetJsonData(data, "panel_groups")),
                SingleSymbols = GetArray(JsonUtil.GetJsonData(data, "single_symbols")),
                unit_groups = GetUnitGroup(JsonUtil.GetJsonData(data, "unit_groups"))
            };
        }

        /// <summary>
        /// Expects an array of groups, where each group is an array of two-element pairs. For
        /// example, [[[0,1],[2,3]]] yields one list holding Position(0,1) and Position(2,3). A
        /// missing block gives an empty list rather than null.
        /// </summary>
        private List<List<Position>> GetUnitGroup(JsonData data) {
            var result = new List<List<Position>>();
            if(data == null) {
                return result;
            }

            for (int i = 0; i < data.Count; i++) {
                var list = new List<Position>();
                var group = data[i];
                for (int j = 0; j < data[i].Count; j++) {
                    var pObj = group[j];
                    var p = new Position(int.Parse(pObj[0].ToString()), int.Parse(pObj[1].ToString()));
                    list.Add(p);
                }
                result.Add(list);
            }
            return result;
        }

        /// <summary>
        /// spin_background and view_ports use nested object initializers, which set members on
        /// objects the UI already holds instead of assigning new ones. Their inner keys, like the
        /// five string keys above them, are required. The offsets default to 0 and the custom scale
        /// to 1.
        /// </summary>
        private UI GetUI(JsonData data) {
            return new UI() {
                Background = data["background"].ToString(),
                Play_frame = data["play_frame"].ToString(),
                Item_line = data["item_line"].ToString(),
                jackpot_bar = data["jackpot_bar"].ToString(),
                jackpot_pos = data["jackpot_pos"].ToString(),
                Jackpot_offset_x = JsonUtil.GetFloat(data, "jackpot_offset_x"),
                Jackpot_offset_y = JsonUtil.GetFloat(data, "jackpot_offset_y"),
                spin_background = {
                    Image = data["spin_background"]["image"].ToString(),
                    Column_separator_width = float.Parse(data["spin_background"]["column_separator_width"].ToString())
                },
                view_ports = {
                    Height = float.Parse(data["view_ports"]["height"].ToString()),
                    Width = float.Parse(data["view_ports"]["width"].ToString())
                },
                offset_x = JsonUtil.GetFloat(data, "offset_x", 0),
                offset_y = JsonUtil.GetFloat(data, "offset_y", 0),
                Custom_scale = JsonUtil.GetFloat(data, "scale", 1)
            };
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "grid" or any unknown string falls back to
        /// Classic, the same result as a missing value.
        /// </summary>
        private RotationType GetRotationType(string str) {
            if (str == null) {
                return RotationType.Classic;
            }
            else {
                if (str.Equals("Classic")) {
                    return RotationType.Classic;
                }
                if (str.Equals("Grid")) {
                    return RotationType.Grid;
                }
                if (str.Equals("ClassicAndGrid")) {
                    return RotationType.ClassicAndGrid;
                }
                return RotationType.Classic;
            }
        }

        /// <summary>
        /// Returns null when the theme has no symbol_rotation block, so the built ThemeConfig
        /// carries null there. When the block is present, its parts are read with JsonUtil lookups.
        /// </summary>
        private SymbolRotationConfig GetSymbolRotationConfig(JsonData data) {
            if(data == null) {
                return null;
            }
            // Logs the raw block as JSON text to help trace theme data problems.
            Debug.Log("symbol_rotation:" + JsonMapper.ToJson(data));
            SymbolRotationConfig result;
            result = new SymbolRotationConfig();
            if (data != null) {
                result.background = JsonUtil.GetString(data, "background");
                result.play_frame = JsonUtil.GetString(data, "play_frame");
                result.item_line = JsonUtil.GetString(data, "item_line");

                var spin_background = JsonUtil.GetJsonData(data, "spin_background");
                result.spin_bg.Image = JsonUtil.GetString(spin_background,"image");
                result.spin_bg.Column_separator_width = JsonUtil.GetFloat(spin_background, "column_separator_width");
                result.spin_bg.Row_separator_hight = JsonUtil.GetFloat(spin_background, "row_separator_width");

                var view_ports = JsonUtil.GetJsonData(data,"view_ports");
                result.view_ports.Height = JsonUtil.GetFloat(view_ports,"height");
                result.view_ports.Width = JsonUtil.GetFloat(view_ports,"width");

                var rotationData = JsonUtil.GetJsonData(data,"rotation");
                Debug.Log("rotationData:" + JsonMapper.ToJson(rotationData));
                // The rotation block must exist and carry item_height and item_width, because
                // GetSymbolRotation indexes them directly.
                result.rotation = GetSymbolRotation(rotationData);
            }
            return result;
        }

        /// <summary>
        /// A missing or empty outer array gives null. An empty inner array leaves a null row, so
        /// [[1,2],[]] becomes {{1,2}, null} and callers must handle null rows. Values are parsed
        /// from their string form.
        /// </summary>
        private int[][] GetArrays(JsonData data) {
            if((data == null) || (data.Count == 0)) {
                return null;
            }

            int[][] result = new int[data.Count][];
            for (int i = 0; i < data.Count; i++) {
                var arrayData = data[i];

                if(arrayData.Count == 0) {
                    result[i] = null;
                }
                else {
                    int[] a1 = new int[arrayData.Count];
                    for (int j = 0; j < arrayData.Count; j++) {
                        a1[j] = int.Parse(arrayData[j].ToString());
                    }
                    result[i] = a1;
                }
            }

            return result;
        }

        /// <summary>
        /// Each inner element must be a two-element integer pair, read with direct casts. Unlike
        /// GetArrays, this does not accept a null argument. An empty outer array gives null.
        /// </summary>
        private Position[][] GetPositions(JsonData data) {
            if (data.Count == 0) {
                return null;
            }

            Position[][] result = new Position[data.Count][];
            for (int i = 0; i < data.Count; i++) {
                var arrayData = data[i];

                if (arrayData.Count == 0) {
                    result[i] = null;
                }
                else {
                    Position[] a1 = new Position[arrayData.Count];
                    for (int j = 0; j < arrayData.Count; j++) {
                        a1[j] = new Position((int)arrayData[j][0], (int)arrayData[j][1]);
                    }
                    result[i] = a1;
                }
            }

            return result;
        }

        /// <summary>
        /// Turns each symbol id into an Item through ThemeResourcesLoader.GetSymbol, keeping the
        /// row and column layout. The array and every row must be non-null.
        /// </summary>
        private List<List<Item>> GetSpinConfigList(int[][] array) {
            var result = new List<List<Item>>();
            for (int i = 0; i < array.Length; i++) {
                var list = new List<Item>();
                for (int j = 0; j < array[i].Length; j++) {
                    var item = new Item(ThemeResourcesLoader.GetSymbol(array[i][j]));
                    list.Add(item);
                }
                result.Add(list);
            }

            return result;
        }

        /// <summary>
        /// Elements are cast directly, so they must be JSON integers. Numeric strings, which
        /// GetArrays accepts, would fail here. A null argument returns null.
        /// </summary>
        private int[] GetArray(JsonData sbs) {
            if (sbs == null) {
                return null;
            }

            int[] array = new int[sbs.Count];
            for (int i = 0; i < array.Length; i++) {
                array[i] = (int)sbs[i];
            }

            return array;
        }

        /// <summary>
        /// Converts each element with ToString. BuildThemeConfig only calls this when
        /// animationNames is present, since a null argument would fail at Count.
        /// </summary>
        private string[] GetStringArray(JsonData data) {
            string[] result = new string[data.Count];
            for (int i = 0; i < result.Length; i++) {
                result[i] = data[i].ToString();
            }

            return result;
        }
    }
}
