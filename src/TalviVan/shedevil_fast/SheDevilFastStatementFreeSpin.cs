/*
 * Free spin banner that moves itself to the theme config's UI offset before the base fade-in
 * starts.
 */
using UnityEngine;

namespace TalviVan.shedevil_fast
{
    /// <summary>
    /// free spin出现效果
    /// </summary>
    public class SheDevilFastStatementFreeSpin : StatementFreeSpinFadeIn
    {
        protected override void Start()
        {
            transform.localPosition = new Vector3(ThemeConfigPool.GetCurrentConfig().UI.offset_x, ThemeConfigPool.GetCurrentConfig().UI.offset_y);
            base.Start();
        }
    }
}
