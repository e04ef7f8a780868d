using UnityEngine;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoRotationUnitHelper : RotationUnitHelper01
	{
		/// <summary>
		/// Both item 0 and item 1 count as scatter.
		/// </summary>
		public override bool IsScatter(int itemId) 
		{
			return itemId == 0 || 1 == itemId;
		}
	}
}
