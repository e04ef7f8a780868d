/*
 * Runs a free-win sequence when a normal spin's result animation ends with free spins won. It
 * instantiates the free_win prefab and places its five letters on the "image_" overlays that
 * WeathOfPandaRotationUnit names by column. The letters slide to the prefab's own height over 0.7
 * s, and one second later the "zhuzi" frame animation plays. A separate five-second coroutine
 * destroys the prefab and only then calls the base handler, so the base flow waits for the whole
 * sequence. Switching to the free scene first redraws symbol ids 8 to 10 as id 1, which matches
 * the substitution WeathOfPandaSpinResult makes in free-spin results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.weathofpanda
{
    public class WeathOfPandaNormalUILogicController : NormalUILogicController
    {
        /// <summary>
        /// Seconds the letters take to slide. It is also the divisor for each letter's speed, so
        /// all five letters arrive together.
        /// </summary>
        const float LETTER_PLAY_TIME = 0.7f;
        GameObject freeWin;
        Image zhuzi;
        /// <summary>
        /// Index i holds the letters P, A_1, N, D and A_2 in that order and is paired with the
        /// overlay named "image_" + i.
        /// </summary>
        Transform[] letter = new Transform[5];
        /// <summary>
        /// World-space y of letter P in the freshly instantiated prefab. It is the height that
        /// every letter slides to.
        /// </summary>
        float offsetY;


        protected override void OnResultAnimationFinished(SpinResult result)
		{
            // When free spins are won the base handler is not called here. DestroyFreeWin calls it
            // once the overlay is removed.
            if (result.FreeSpinCount > 0)
            {          
                InitFreeWin(result); 
            }
            else { 
			    base.OnResultAnimationFinished (result);
            }
		}

		public override void SwitchFreeScene()
		{
            // Ids 8, 9 and 10 are each redrawn as id 1, the same ids that FreeSpinReplaceWild
            // swaps in free-spin results.
            RotationController.Instance.ReplaceItemImageOnChangeScene(8, 1);
            RotationController.Instance.ReplaceItemImageOnChangeScene(9, 1);
            RotationController.Instance.ReplaceItemImageOnChangeScene(10, 1);
            base.SwitchFreeScene ();
		}

        private void InitFreeWin(SpinResult result){

            // A failure while building the overlay is only logged. The spin button is still
            // disabled and both coroutines still start, so the base handler still runs after five
            // seconds.
            try {
                freeWin = Instantiate(
                    SlotsResourcesLoader.GetGameObject(ThemeListBtnManager.theme.GetResourceName()
                        .ToLower() + "/prefabs/free_win"),
                    PlayBarUIController.Instance.basePanel.transform.parent);
                freeWin.transform.localScale = DynamicAdaptation.GetScaleVector3(freeWin.transform);
                letter[0] = TranformHelper.FindTransformWithName(freeWin.transform, "P");
                letter[1] = TranformHelper.FindTransformWithName(freeWin.transform, "A_1");
                letter[2] = TranformHelper.FindTransformWithName(freeWin.transform, "N");
                letter[3] = TranformHelper.FindTransformWithName(freeWin.transform, "D");
                letter[4] = TranformHelper.FindTransformWithName(freeWin.transform, "A_2");

                // This is read before the loop below moves the letters, so it keeps the prefab's
                // designed letter height.
                offsetY = letter[0].position.y;
                for (int i = 0; i < 5; i++) {
                    // Each letter starts on top of the reel overlay created for column i.
                    letter[i].position = TranformHelper.FindTransformWithName(transform, "image_" + i).position;
                }
                zhuzi = TranformHelper.FindTransformWithName(freeWin.transform, "zhuzi").GetComponent<Image>();
                zhuzi.gameObject.SetActive(false);
            }
            catch(System.Exception e){
                Debug.LogError(e);
            }

            BottomBarUIController.Instance.RefreshSpinBtn (SpinBtnState.SPIN_DISABLE);
            StartCoroutine (StartAnimation ());
            StartCoroutine(DestroyFreeWin(result));
        }
            
        IEnumerator StartAnimation(){

            bool animationEnd = false;
            float[] speed = new float[5];
            float timer=0;
            for (int i = 0; i < 5; i++)
            {
                // The distance divided by the play time gives each letter's speed. For example, a
                // letter 350 units away moves at 350 / 0.7 = 500 units per second.
                speed [i] = Mathf.Abs (letter [i].position.y - offsetY) / LETTER_PLAY_TIME;
            }

            while(!animationEnd){
                for (int i = 0; i < 5; i++)
                {
                    // MoveTowards stops at the target instead of overshooting, and only y changes,
                    // so each letter rises or falls straight.
                    letter [i].position = Vector3.MoveTowards (letter [i].position, 
                        new Vector3 (letter [i].position.x, offsetY, letter [i].position.z),speed[i]*Time.deltaTime);
                }
                yield return null;

                // The timer advances after each frame's move. The loop ends on the first frame
                // where the total reaches 0.7 s.
                timer += Time.deltaTime;
                if (timer >= LETTER_PLAY_TIME)
                {
                    animationEnd = true;
                }
            }

            yield return new WaitForSeconds (1);

            zhuzi.gameObject.SetActive (true);
            // A new FrameAnimation is added at runtime because zhuzi belongs to the prefab
            // instance created for this win.
            FrameAnimation zhuziAnimation = zhuzi.gameObject.AddComponent<FrameAnimation>();
            zhuziAnimation.SetRecover (false);
            zhuziAnimation.InitAnimationList ("zhuzi");
            zhuziAnimation.Play (1, 0, 1);
        }

        IEnumerator DestroyFreeWin(SpinResult result)
        {
            // The delay is a fixed five seconds, whatever the letter animation is doing. The
            // letter slide and the pause take about 1.7 s of it.
            yield return new WaitForSeconds (5f);
            Destroy (freeWin);
            base.OnResultAnimationFinished(result);
        }
    }
}
