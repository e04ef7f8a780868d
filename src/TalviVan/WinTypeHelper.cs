/*
 * Maps a win ratio to a display tier by checking thresholds from highest to lowest with strict
 * greater-than, so the first threshold exceeded decides the tier. Ratios above 0 but at most 6 go
 * to a finer small-win scale.
 */
namespace TalviVan
{
	public class WinTypeHelper {
		public static WinType GetWinTypeWithWinRatio(float win_ratio) {
			WinType win_type = WinType.NOWIN;

			// Exactly 50 is not above 50 and becomes MEGA_WIN; likewise exactly 20 becomes
			// BIG_WIN_200.
			if (win_ratio > 50) {
				win_type = WinType.HUGE_WIN;
			} else if (win_ratio > 20) {
				win_type = WinType.MEGA_WIN;
			} else if (win_ratio > 15) {
				win_type = WinType.BIG_WIN_200;
			} else if (win_ratio > 10) {
				win_type = WinType.BIG_WIN_150;
			} else if (win_ratio > 8) {
				win_type = WinType.BIG_WIN_100;
			} else if (win_ratio > 6) {
				win_type = WinType.BIG_WIN_80;
			} else if (win_ratio > 0) {
				// Example: 6 is not above 6, so it falls through to here and becomes SMALL_WIN_60
				// because it is above 5.8.
				win_type = GetSmallWinTypeWithWinRatio(win_ratio);
			} else {
				// Covers 0, negative ratios and NaN, since every comparison above is false for
				// them.
				win_type = WinType.NOWIN;
			}

			return win_type;
		}

		private static WinType GetSmallWinTypeWithWinRatio(float win_ratio) {
			// Example: 1.5 gives SMALL_WIN_20, and anything at or below 0.1, such as 0.05, ends in
			// SMALL_WIN_01.
			WinType win_type = WinType.SMALL_WIN_01;

			if (win_ratio > 5.8) {
				win_type = WinType.SMALL_WIN_60;
			} else if (win_ratio > 5.6f) {
				win_type = WinType.SMALL_WIN_58;
			} else if (win_ratio > 5.4f) {
				win_type = WinType.SMALL_WIN_56;
			} else if (win_ratio > 5.2f) {
				win_type = WinType.SMALL_WIN_54;
			} else if (win_ratio > 5) {
				win_type = WinType.SMALL_WIN_52;
			} else if (win_ratio > 4.5f) {
				win_type = WinType.SMALL_WIN_50;
			} else if (win_ratio > 4) {
				win_type = WinType.SMALL_WIN_45;
			} else if (win_ratio > 3) {
				win_type = WinType.SMALL_WIN_40;
			} else if (win_ratio > 2) {
				win_type = WinType.SMALL_WIN_30;
			} else if (win_ratio > 1) {
				win_type = WinType.SMALL_WIN_20;
			} else if (win_ratio > 0.9) {
				win_type = WinType.SMALL_WIN_10;
			} else if (win_ratio > 0.8f) {
				win_type = WinType.SMALL_WIN_09;
			} else if (win_ratio > 0.7f) {
				win_type = WinType.SMALL_WIN_08;
			} else if (win_ratio > 0.6f) {
				win_type = WinType.SMALL_WIN_07;
			} else if (win_ratio > 0.5f) {
				win_type = WinType.SMALL_WIN_06;
			} else if (win_ratio > 0.4f) {
				win_type = WinType.SMALL_WIN_05;
			} else if (win_ratio > 0.3f) {
				win_type = WinType.SMALL_WIN_04;
			} else if (win_ratio > 0.2f) {
				win_type = WinType.SMALL_WIN_03;
			} else if (win_ratio > 0.1f) {
				win_type = WinType.SMALL_WIN_02;
			} else {
				win_type = WinType.SMALL_WIN_01;
			}

			return win_type;
		}
	}
}
