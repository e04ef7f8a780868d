/*
 * After the base handles a column's result symbols, starts a dragon animation on that column when
 * the result is a DragonsFortuneSpinResult whose dragon_line lists the column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalviVan.dragonsfortune
{
	public class DragonsFortuneRotationUnit : ClassicRotationUnit {

		protected override void DoSomeThingWithResultSymbols(SpinResult spinResult ,List<ItemImage> symbolList){
			DragonsFortuneSpinResult dragonsFortuneSpinResult = spinResult as DragonsFortuneSpinResult;
			base.DoSomeThingWithResultSymbols (spinResult, symbolList);
			if (dragonsFortuneSpinResult !=null&& dragonsFortuneSpinResult.dragon_line.Contains(current_column)) {
				DragonsFortune.StartDragonAnimation (current_column);
			} 
		}
	}
}
