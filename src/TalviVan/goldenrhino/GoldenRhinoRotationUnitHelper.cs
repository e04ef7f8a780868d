/*
 * Treats item ids 0 and 1 as scatter symbols for adjacent scatter handling.
 */
using UnityEngine;

namespace TalviVan.goldenrhino
{
	public class GoldenRhinoRotationUnitHelper : AdjacentScatterRotationUnitHelper
	{
		public override bool IsScatter(int itemId) 
		{
			return itemId == 0 || 1 == itemId;
		}
	}
}
