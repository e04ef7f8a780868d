/*
 * Holds one theme's settings after they are read from JSON, covering grid size, resolution, UI
 * images and offsets, reel symbols, pay tables, rotation settings and fast-cash layout. The nested
 * classes are plain property holders that other code fills. ThemeConfig and ThemeResolution take
 * their values in constructors and expose them read-only. Pay line geometry is built lazily: the
 * raw lines JSON is kept until GetSlotsLines first asks the current theme's SlotsClasses for an
 * ISlotsLines.
 */
using LitJson;
using System.Collections.Generic;

namespace TalviVan
{
    public class ThemeConfig
    {
        /// <summary>
        /// The constructor replaces these initial objects with its arguments, so after construction
        /// UI and rotation are whatever the caller passed.
        /// </summary>
        public UI UI = new UI();
        public Rotation rotation = new Rotation();
        /// <summary>
        /// This stays as raw JSON until GetSlotsLines needs it.
        /// </summary>
        private JsonData linesData;

		public ThemeResolution resolution;

		public ThemeConfig(string name,string playingName,JsonData _resolution,int rows, int columns, UI UI,Rotation rotation,JsonData spinLines,JsonData playing,string[] animations,float frameOffsetX,float frameOffsetY, JsonData paytables,JsonData topColor,RotationType rotationType,SymbolRotationConfig symbolRotationConfig,JsonData rotation_para,string mask, JsonData _fastcash)
        {
			Name = name;
			PlayingName = playingName;
            Rows = rows;
            Columns = columns;
			// A null resolution falls back to 1920×1080 inside ThemeResolution.
			resolution = new ThemeResolution(_resolution);
			this.UI = UI;
            this.rotation = rotation;
            linesData = spinLines;
            CurrentSceneAnimationsList = animations;
            FrameOffsetX = frameOffsetX;
            FrameOffsetY = frameOffsetY;
            PayTables = paytables;
			TopTextColor = topColor;
			this.rotationType = rotationType;
			this.symbolRotationConfig = symbolRotationConfig;
			RotationParameter = rotation_para;
			Mask = mask;
			// Fastcash accepts null, so a theme without fast-cash data still gets an object with
			// zero values.
			fastcash = new Fastcash(_fastcash);
        }

		private ISlotsLines slotsLines;

		/// <summary>
		/// This property is static, so one value is shared by every theme config.
		/// </summary>
		public static float Scale { get; set; }
        /// <summary>
        /// 主题名称
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// 切换显示的场景
        /// </summary>
        public string PlayingName { get; private set; }
        public int Rows { get; private set; }
        public int Columns { get; private set; }
        public string[] CurrentSceneAnimationsList { get; private set; }
        public float FrameOffsetX { get; private set; }
        public float FrameOffsetY { get; private set; }
        public JsonData PayTables { get; private set; }
        public JsonData TopTextColor { get; private set; }
        public string Mask { get; private set; }
        public RotationType rotationType { get; private set; }
        public SymbolRotationConfig symbolRotationConfig { get; private set; }

        public JsonData RotationParameter { get; private set; }

		public Fastcash fastcash { get; private set; }

        public ISlotsLines GetSlotsLines()
        {
            if (slotsLines == null)
            {
                // The class is chosen from ThemeConfigPool's current config rather than from this
                // instance, and SlotsLines in all-line mode also reads Rows and Columns from that
                // current config. GetDefault returns null when the theme's class is missing or not
                // ready.
                slotsLines = SlotsClasses.GetDefault().GetSlotsLines(linesData);
            }
            return slotsLines;
        }
    }

	public class ThemeResolution
	{
		public ThemeResolution(JsonData data)
		{
			if (data == null)
			{
				Width = 1920;
				Height = 1080;
			}
			else
			{
				Width = JsonUtil.GetInt(data, "width");
				Height = JsonUtil.GetInt(data, "height");
			}
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
	}

    public class UI
    {
        public UI() { }
        public string Background { get; set; }
        public string Play_frame { get; set; }
        public string Item_line { get; set; }
        public Spin_Background spin_background = new Spin_Background();
        public View_Ports view_ports = new View_Ports();
        public string jackpot_bar { get; set; }
        public string jackpot_pos { get; set; }

        public float Jackpot_offset_x { get; set; }
        public float Jackpot_offset_y { get; set; }

        public float offset_x { get; set; }
        public float offset_y { get; set; }

        public float Custom_scale { get; set; }
    }

    public class Spin_Background
    {
        public Spin_Background() { }
        public string Image { get; set; }
        public float Column_separator_width { get; set; }
        public float Row_separator_hight { get; set; }
    }

    public class View_Ports
    {
        public View_Ports() { }
        public float Width { get; set; }
        public float Height { get; set; }
    }

    public class Rotation
    {
        public Rotation() { }

        public Rotation(int[][] symbols, float item_height, float item_width, int[][] panel_groups, int[] singleSymbols,List<List<Position>> unit_groups)
        {
            this.Symbols = symbols;
            this.Item_height = item_height;
            this.Item_width = item_width;
            this.Panel_groups = panel_groups;
            this.SingleSymbols = singleSymbols;
            this.unit_groups = unit_groups;
        }

        /// <summary>
        /// SpinResultBuilder indexes Symbols by column and treats each inner array as the ids that
        /// column excludes from random draws.
        /// </summary>
        public int[][] Symbols { get; set; }
        public float Item_height { get; set; }
        public float Item_width { get; set; }
        public int[][] Panel_groups { get; set; }
        /// <summary>
        /// Neither constructor sets Rotation_units or positions.
        /// </summary>
        public object[] Rotation_units { get; set; }

        /// <summary>
        /// An id listed here can appear at most once per column when RandomColumn builds a column.
        /// </summary>
        public int[] SingleSymbols { get; set; }

        public List<List<Position>> unit_groups { get; set; }
        public Position[][] positions { get; set; }

    }

    public class SymbolRotationConfig
    {
        /// <summary>
        /// Holds a second set of background, frame, view port and rotation settings, which
        /// ThemeConfig stores next to rotationType.
        /// </summary>
        public SymbolRotationConfig() { }
        public string background;
        public string play_frame;
        public string item_line;
        
        public Spin_Background spin_bg = new Spin_Background();
        public View_Ports view_ports = new View_Ports();
        public Rotation rotation = new Rotation();
    }
}
