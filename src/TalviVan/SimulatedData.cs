/*
 * Builds a simulated spin result for the current theme by passing a grid sized to its columns and
 * rows to the configured SpinResult type's constructor, found by reflection.
 */
using System;

namespace TalviVan {
	public class SimulatedData {
		public SimulatedData () {
		}

		public static SpinResult GetCurrentThemeSimulatedResult () {
			Type spinResult = SlotsClasses.GetDefault ().GetSpinResult ();
			ThemeConfig config = ThemeConfigPool.GetCurrentConfig ();

			int col = config.Columns;
			int row = config.Rows;
			return (SpinResult) Activator.CreateInstance (spinResult, new object[] { SpinResultBuilder.SimulatedResult (col, row) });

		}

	}
}
