/*
 * In SheDevil free spins, a rotation stop first cancels any pending Invoke of SpinOnClick, then
 * runs the base handler.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TalviVan.shedevil
{
    public class SheDevilFreeUILogicController : FreeUILogicController
    {
        public override void OnRotationStoped(SpinResult spinResult)
        {
            if (IsInvoking("SpinOnClick"))
            {
                CancelInvoke("SpinOnClick");
            }
            base.OnRotationStoped(spinResult);
        }
    }
}
