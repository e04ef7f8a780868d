/*
 * Keeps reels full of symbol ID 1 fixed between PelicansTreasure free spins. The set last returned
 * by GetFixedRotationGroups is kept in FixedGroups, which is empty before any result. During free
 * spins, the next StartSpin hands that set to ThemeSession before the base spin starts.
 */
using System.Collections.Generic;

namespace TalviVan.pelicanstreasure
{
	public class PelicansTreasureController:ThemeController
	{	
		private HashSet<int> FixedGroups = new HashSet<int>();
		public override void StartSpin()
		{
			if (ThemeSession.Instance.IsFreeSpin())
			{
				ThemeSession.Instance.FixedRotationGroups = FixedGroups;
			}
			base.StartSpin();
		}
		
		protected override HashSet<int> GetFixedRotationGroups(SpinResult result)
		{
			HashSet<int> rotationGroups = new HashSet<int>();
			// Only while free spins follow: after the last one every reel spins again.
			if (ThemeSession.Instance.IsFreeSpin() && ThemeSession.Instance.FreeSpinLeft() > 0)
			{
				// Checks columns 0 to 4; for example, columns 0 and 2 full of ID 1 give {0, 2}.
				for (int i = 0; i < 5; i++)
				{
					if (result.IsFullItemInColumn(i, 1))
					{
						rotationGroups.Add(i);
					}
				} 
			}
			FixedGroups=rotationGroups;
			return rotationGroups;
		}
		
	}
}
