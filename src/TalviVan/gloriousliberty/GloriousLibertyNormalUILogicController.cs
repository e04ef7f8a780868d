/*
 * Extends the normal-game UI logic. It shifts the play plane by (0, -5) and makes the jackpot bar
 * the first sibling. It plays respin spin music and strips the top view's AudioSource after a
 * respin spin that is not the triggering one. It also restores the respin countdown when new bonus
 * symbols have appeared.
 */
using UnityEngine;
using TalviVan;
namespace TalviVan.gloriousliberty
{
	public class GloriousLibertyNormalUILogicController : NormalUILogicController
	{
		protected override void Init ()
		{
			base.Init ();
			PlayingScene.Instance.ReSetPos (TranformHelper.FindTransformWithName (transform, "playPlane").gameObject,new Vector2(0,-5));
		}
		protected override void OnEnable ()
		{
			base.OnEnable ();
			Transform JackpotBar = TranformHelper.FindTransformWithName (transform.parent, "JackpotBar");
			JackpotBar.SetAsFirstSibling ();

		}
    	public override void OnRotationStart ()
		{
			base.OnRotationStart ();
			if (ThemeSession.Instance.HasReSpinLeft ()) {
				SlotsMusicPlayer.Instance.Play ("respin_spin", PlayBarUIController.Instance.TopView != null);
			}
		}
    public override void OnRotationStoped (SpinResult spinResult)
    {
      base.OnRotationStoped (spinResult);

			if (ThemeSession.Instance.IsInRespin () && !ThemeSession.Instance.IsHitRespin ()) {
				var music = PlayBarUIController.Instance.TopView.GetComponent<AudioSource> ();	
				Destroy (music);
			}
    }
    /// <summary>
    /// 结果动画播放完成后就会回调此方法
    /// </summary>
    protected override void OnResultAnimationFinished (SpinResult result)
    {
			GloriousLibertySpinResult glorResult = (GloriousLibertySpinResult)result;
			if (ThemeSession.Instance.HasReSpinLeft ()) {
				var playBar = (GloriousLibertyPlayBarUIController)PlayBarUIController.Instance;
				// A larger count means new bonus symbols landed; for example, 6 before and 7 now
				// restores three spins. The count is then stored so the next result compares
				// against it.
				if (playBar.pre_BonusCount < glorResult.Bonus_Count) {
					playBar.ResetRespin ();
				}
				playBar.ResetBonusCount (glorResult.Bonus_Count);

			}
      base.OnResultAnimationFinished (result);
    }

	}
}
