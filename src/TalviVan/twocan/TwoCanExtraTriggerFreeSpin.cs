using UnityEngine;

namespace TalviVan.twocan
{
    /// <summary>
    /// The extra free-spins popup of TwoCan's free round. Its controller goes on with the round
    /// itself once the popup has shown, so closing only removes the popup.
    /// </summary>
    public class TwoCanExtraTriggerFreeSpin : RetriggerFreeSpin
    {
        protected override void Close()
        {
            Destroy(gameObject);
        }
    }
}
