/*
 * Animates a popup panel on the object it is attached to. The caller supplies the coin amount,
 * label child and optional scale through SetCoins and SetAdaptation, then calls Popup. Popup
 * scales the panel, starts a coin count-up on the named label, fades the panel in and hides its
 * children. A coroutine then pops the children in one at a time. CollectOnClick stops the count-up
 * early.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TalviVan;
namespace PritaTra
{
    public class PopupEffect : MonoBehaviour
    {

        private GameObject parent_black;
        private GameObject frame;
        private AddWinCoins addWinCoins;
        private long _coins;
        private bool _HaveCoinChange;
        private bool _HaveDollar;
        /// <summary>
        /// Vector3.zero, the default, means no scale was set, and AdaptationTransForm then applies
        /// the full-screen scale.
        /// </summary>
        private Vector3 targetScale;
        private const float SHOW_TIME = 0.16f;
        private const float WAIT_TIME = 0.16f;
        private List<GameObject> objs = new List<GameObject>();
        private List<string> excludeObjsName = new List<string>();

        private string _labelName = string.Empty;
        /// <summary>
        /// Count-up duration in seconds passed to AddCoins; it stays 2 unless the four-argument
        /// SetCoins overrides it.
        /// </summary>
        private float _time = 2;
        public void SetCoins(long coins,string labelName,bool haveDollar)
        {
            _coins = coins;
            _labelName = labelName;
            _HaveDollar = haveDollar;
            _HaveCoinChange = true;
        }
        public void SetCoins(long coins,string labelName,float time,bool haveDollar)
        {
            SetCoins(coins,labelName,haveDollar);
            _time = time;
        }
        public void SetAdaptation(Vector3 vector3)
        {
            this.targetScale = vector3;
        }

        public void Popup()
        {
            AdaptationTransForm();
            parent_black = this.gameObject;
            // Adds the popup's own name to the exclusion list, so any child with that same name is
            // not popped in.
            excludeObjsName.Add(parent_black.name);
            NormalPopusEffect();
        }

        private void AdaptationTransForm()
        {
            if(targetScale == Vector3.zero)
            {
                this.gameObject.transform.localScale = DynamicAdaptation.GetScaleVector3FullScreen(this.transform);
            }
            else
            {
                this.gameObject.transform.localScale = targetScale;
            }
        }

        private void SinglePopusEffect()
        {
            frame = this.transform.FindTransformWithName("frame").gameObject;
            Painter.FadeFrom(parent_black.transform, 0, SHOW_TIME);
            Painter.FadeFrom(frame.transform, 0, SHOW_TIME);
            iTween.ScaleFrom(frame, new Vector3(1, 0, 1), SHOW_TIME);

        }

        private void NormalPopusEffect()
        {
            // If no child matches _labelName, no counter is attached and addWinCoins stays null;
            // CollectOnClick checks for that.
            var win_coins = this.transform.FindTransformWithName(_labelName);
            Debug.LogFormat("_labelName:{0},win_coins:{1}",_labelName,win_coins);
            if (win_coins != null)
            {
                if (_HaveDollar)
                {
                    addWinCoins = win_coins.gameObject.AddComponent<AddWinCoinsWithDollar>();
                }
                else
                {
                    addWinCoins = win_coins.gameObject.AddComponent<AddWinCoins>();
                }
                addWinCoins.AddCoins(_coins,_time);
            }


            if (this.transform.childCount == 0)
            {
                Debug.LogError("There Is No Child In " + gameObject.name);
                Destroy(this);
            }
            Painter.FadeFrom(parent_black.transform, 0, SHOW_TIME);
            int i;
            for (i = 0; i < this.transform.childCount; i++)
            {
                // Children are captured in hierarchy order before any animation.
                // PopupsToOriginScale later reorders siblings, so this list, not child indices,
                // drives the sequence.
                if (!excludeObjsName.Contains(this.transform.GetChild(i).name))
                {
                    objs.Add(this.transform.GetChild(i).gameObject);
                    Painter.FadeOut(this.transform.GetChild(i), 0);//淡出效果,为了接下来的淡入效果
                }
            }
            StartCoroutine(SequencePop());
        }

        /// <summary>
        /// Starts one child every WAIT_TIME seconds of real time, so a zero Time.timeScale does not
        /// stall it. With three children, the starts fall at 0, 0.16 and 0.32 seconds, and they
        /// overlap because each runs 0.62 seconds.
        /// </summary>
        private IEnumerator SequencePop()
        {
            for (int i = 0; i < objs.Count; i++)
            {
                PopupsToOriginScale(objs[i], SHOW_TIME, 0);
                yield return new WaitForSecondsRealtime(WAIT_TIME);
            }
        }

        public void PopupsToOriginScale(GameObject go, float time, float delay)
        {
            float real_time = 0.62f;
            // Reads the scale before zeroing it, so each child grows back to its own size;
            // easeOutBack overshoots slightly before settling. Making it the last sibling draws it
            // above the children popped earlier.
            var originalScale = go.transform.localScale;
            go.transform.localScale = new Vector3(0, 0, 0);
            Painter.FadeIn(go.transform, 1, real_time);
            iTween.ScaleTo(go, iTween.Hash("scale", originalScale, "time", real_time, "easetype", "easeOutBack"));
            go.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Does nothing when no counter was attached.
        /// </summary>
        public void CollectOnClick()
        {
            if (addWinCoins != null)
            {
                addWinCoins.StopAddCoins();
            }
        }
    }
}
