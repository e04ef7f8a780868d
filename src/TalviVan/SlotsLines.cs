/*
 * Maps a 1-based pay line number to one row per column. The rows come from the line table in the
 * theme JSON or, when that table is empty, from writing the line index in base Rows with one digit
 * per column.
 */
using System.Collections.Generic;
using LitJson;

namespace TalviVan {
	public class SlotsLines : ISlotsLines {

		private int[][] _SpinLines;

		public SlotsLines(JsonData spinLines) {
			_SpinLines = GetSpinLines(spinLines);
		}

		private bool IsAllLine() {
			if (_SpinLines == null) {
				return true;
			}
			return false;
		}

		private int[] GetLine(int lineNo) {
			lineNo -= 1;
			if (IsAllLine()) {
				return DecimalToOthers (lineNo, ThemeConfigPool.GetCurrentConfig().Rows);
			}
			return _SpinLines [lineNo];
		}

		private int GetRow(int lineNo, int column){
			return GetLine (lineNo) [column];
		}

		private int[][] GetSpinLines(JsonData data) 
		{
			if(data.Count == 0)
			{
				return null;
			}
			int[][] spinLines = new int[data.Count][];
			for (var spini = 0; spini < data.Count; spini++) 
			{
				JsonData spin = data[spini];
				if(spin.Count == 0)
				{
					spinLines[spini] = null;
				}
				else
				{
					var spinLine = new int[spin.Count];
					for (var linei = 0; linei < spin.Count; linei++)
					{
						spinLine[linei] = (int)spin[linei];
					}

					spinLines[spini] = spinLine;
				}
			}

			return spinLines;
		}

		private int[] DecimalToOthers(int value , int scale) {
			int[] digits = new int[ThemeConfigPool.GetCurrentConfig().Columns];  
			// Unused leading digits stay 0, and an index that needs more than Columns digits loses
			// its high digits.
			for (int i = digits.Length-1 ; i >= 0 && value > 0 ; value = value/scale , i--) {  
				digits[i] = value%scale;  
			}  
			return digits;
		}

		public List<Position> GetItemPostions(int lineNo)
		{
			var list = new List<Position>();
			for(var i = 0; i < GetLine(lineNo).Length; i ++)
			{
				list.Add(new Position (i, GetRow(lineNo,i)));
			}
			return list;
		}
	}
}
