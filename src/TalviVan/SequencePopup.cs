/*
 * Plays a staged entrance on a GameObject. The object itself pops up, and its children are hidden.
 * After half a second the children are brought back to their original scale one at a time, 0.3
 * seconds apart. A name on the exclusion list skips these steps, and an excluded child keeps its
 * current state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace TalviVan
{
    public class SequencePopup : MonoBehaviour
    {
        private const float SHOW_TIME = 0.5f;
        private const float WAIT_TIME = 0.3f;

        private List<GameObject> objs = new List<GameObject>();

        private List<string> excludeObjsName = new List<string>();

        /// <summary>
        /// Adds the component and sets the exclusions in one call. Start runs later, so the names
        /// are in place before Start reads them.
        /// </summary>
        public static void InitSequencePopup(GameObject parent, string[] excludeObjsName)
        {
            parent.AddComponent<SequencePopup>().InitPopup(excludeObjsName);
        }

        public void InitPopup(string[] excludeObjsName)
        {
            if (excludeObjsName != null)
            {
                this.excludeObjsName = excludeObjsName.ToList();
            }
        }

        void Start()
        {
            if (transform.childCount == 0)
            {
                Debug.LogError("There Is No Child In " + gameObject.name);
                Destroy(this);
            }

            if (!excludeObjsName.Contains(gameObject.name))
            {
                Popup.Popups(gameObject, SHOW_TIME, 0);
            }

            // Children are hidden here so SequencePop can show them later in child order.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (!excludeObjsName.Contains(transform.GetChild(i).name))
                {
                    objs.Add(transform.GetChild(i).gameObject);
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            StartCoroutine(SequencePop());
        }

        private IEnumerator SequencePop()
        {
            // Realtime waits ignore Time.timeScale, so the sequence also plays while time is
            // paused. With three children they appear at 0.5, 0.8 and 1.1 seconds.
            yield return new WaitForSecondsRealtime(SHOW_TIME);
            for (int i = 0; i < objs.Count; i++)
            {
                Popup.PopupsToOriginScale(objs[i], SHOW_TIME, 0);
                yield return new WaitForSecondsRealtime(WAIT_TIME);
            }
        }
    }
}
