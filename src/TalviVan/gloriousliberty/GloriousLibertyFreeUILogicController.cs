/*
 * Free-scene UI controller. Init shifts playPlane and caches the play bar as the theme's subclass.
 * On enable, JackpotBar is made the first sibling so it draws behind the others. During respins it
 * plays a spin sound on the top view at spin start and removes that view's AudioSource when a
 * non-hit respin stops. After result animations it updates the play bar's bonus count.
 */
using EvleRio;
using UnityEngine;


namespace TalviVan.gloriousliberty
{
	public class GloriousLibertyFreeUILogicController:FreeUILogicController
	{
		private GloriousLibertyPlayBarUIController playBarCtrl;
		protected override void Init()
		{
			base.Init();
			PlayingScene.Instance.ReSetPos(TranformHelper.FindTransformWithName(this.transform,"playPlane").gameObject,new Vector2(0,-5));

			// The cast throws if the play bar is not the GloriousLiberty subclass;
			// OnResultAnimationFinished relies on this field, so Init must run first.
			playBarCtrl=(GloriousLibertyPlayBarUIController)PlayBarUIController.Instance;
		}
        protected override void OnEnable()
        {
            base.OnEnable();
            Transform jackpotbar=TranformHelper.FindTransformWithName(this.transform.parent,"JackpotBar");
            jackpotbar.SetAsFirstSibling();
        }

        
        public override void OnRotationStart()
		{
			base.OnRotationStart();
            if(ThemeSession.Instance.HasReSpinLeft()){
                SlotsMusicPlayer.Instance.Play("respin_spin",PlayBarUIController.Instance.TopView);
            }
		}
		public override void OnRotationStoped(SpinResult spinResult)
		{
			base.OnRotationStoped (spinResult);
            if(ThemeSession.Instance.IsInRespin()&&!ThemeSession.Instance.IsHitRespin()){
                AudioSource mAudioSource=PlayBarUIController.Instance.TopView.GetComponent<AudioSource>();
                Destroy(mAudioSource);
            }
                
		}
        protected override void OnResultAnimationFinished(SpinResult result)
        {
            GloriousLibertySpinResult mGloriousLibertySpinResult=(GloriousLibertySpinResult)result;
            if(ThemeSession.Instance.HasReSpinLeft()){
                // Respins reset only when Bonus_Count rose since the stored count, for example
                // from 6 to 7; the new count is stored either way.
                if (playBarCtrl.pre_BonusCount < mGloriousLibertySpinResult.Bonus_Count){
                    playBarCtrl.ResetRespin();
                }
                playBarCtrl.ResetBonusCount(mGloriousLibertySpinResult.Bonus_Count);
            }
           
            // The base call comes after the play bar update, so it sees the new bonus count.
            base.OnResultAnimationFinished(result);
        }

	}
}
