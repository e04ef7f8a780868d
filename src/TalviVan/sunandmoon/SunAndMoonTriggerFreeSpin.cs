using UnityEngine.UI;

namespace TalviVan.sunandmoon
{
    /// <summary>
    /// The free-spins trigger popup (trigger_free): it shows the spins won under "times", and its
    /// "start" enters the free round.
    /// </summary>
    public class SunAndMoonTriggerFreeSpin : TriggerFreeSpin
    {
        protected override void Start()
        {
            transform.GetChild(0).gameObject.AddComponent<CountFreeSpinFadeIn>();
            base.Start();
            Init();
        }

        protected override void Init()
        {
            TranformHelper.FindTransformWithName(transform, "times").GetComponent<Text>().text = ThemeSession.Instance.FreeSpinCount().ToString();
            TranformHelper.FindTransformWithName(transform, "start").GetComponent<Button>().onClick.AddListener(() =>
            {
                UILogicController.Instance.SwitchFreeScene();
                OnDestroyTrigger();
            });
        }
    }
}
