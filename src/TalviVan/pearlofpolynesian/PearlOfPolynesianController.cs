/*
 * Theme controller for PearlOfPolynesian; Awake and Start only defer to ThemeController.
 */
using UnityEngine;

namespace TalviVan.pearlofpolynesian
{
    public class PearlOfPolynesianController : ThemeController
    {
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }
    }
}
