/*
 * A spin result that also carries fast-cash money information, built from the same JSON.
 * IsHitFastMontey reports false when that information is null.
 */
using LitJson;

namespace TalviVan.shedevil_fast
{
    public class SheDevilFastSpinResult : SpinResult
    {
        public FastCashMoneyInfo fastMoney { get; private set; }
        public SheDevilFastSpinResult(JsonData data) : base(data)
        {
            fastMoney = new FastCashMoneyInfo(data);
        }

        public bool IsHitFastMontey()
        {
            if(fastMoney == null)
            {
                return false;
            }
            return fastMoney.IsHitFast;
        }
    }
}
