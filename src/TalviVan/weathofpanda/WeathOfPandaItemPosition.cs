/*
 * Holds one grid cell as a row and column pair that is set only in the constructor;
 * WeathOfPandaSpinResult builds these from server data.
 */
namespace TalviVan.weathofpanda
{
	public class WeathOfPandaItemPosition
	{
		public WeathOfPandaItemPosition(int row,int column)
		{
			this.Row = row;
			this.Column = column;
		}

		public int Row { get; private set;}

		public int Column{ get; private set;}
	}
}
