/*
 * Animates a Text label counting from its current number to a target. AddCoins snaps any running
 * count to its previous target, reads the label back as the start, and runs a coroutine that
 * updates the shown value every 0.04 s of real time in proportion to elapsed time. Because the
 * label text is the source of the start value, ShowLabelCoins and GetLabelCoins must stay inverse
 * for every format a subclass uses. Finishing a count or calling StopAddCoins leaves the label at
 * _targetCoins.
 */
using System.Collections;
using UnityEngine;
using PritaTra;
using UnityEngine.UI;

namespace TalviVan
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Text))]
    public class AddWinCoins : MonoBehaviour
    {
        private const float DELTA_TIME = 0.04f;
        /// <summary>
        /// Final value of the current count; when it is 0, GetTargetCoins falls back to reading the
        /// label.
        /// </summary>
        protected long _targetCoins;
        protected long _addedCoins;
        protected long _labelCoins;
        private Coroutine _addingCoroutine;
        protected UnityEngine.UI.Text _coinsLabel;
        protected bool isStoped;
        public bool isAddCoins;

        protected virtual void Awake()
        {
            _coinsLabel = transform.GetComponent<Text>();
            SetLabelCoins(0);
        }

        public void AddCoins(long addedCoins, float time, float delay = 0f)
        {
            isAddCoins = true;
            // Stopping first snaps the label to the old target, so the new count starts there. If
            // a count to 1,000 is at 600 and AddCoins(500) is called, the new count runs from
            // 1,000 to 1,500.
            StopAddCoins();
            _labelCoins = GetLabelCoins();
            _targetCoins = _labelCoins + addedCoins;
            isStoped = false;
            _addedCoins = addedCoins;
            _addingCoroutine = StartCoroutine(AddCoins(time, delay, addedCoins));
        }

        public IEnumerator AddCoinsCoroutine(long addedCoins, float time, float delay)
        {
            isAddCoins = true;
            StopAddCoins();
            _labelCoins = GetLabelCoins();
            _targetCoins = _labelCoins + addedCoins;
            isStoped = false;
            _addedCoins = addedCoins;
            // Does the same setup as AddCoins but yields until the count ends; the started
            // coroutine is not kept in _addingCoroutine.
            yield return StartCoroutine(AddCoins(time, delay, addedCoins));
        }

        public long GetTargetCoins()
        {
            if (_targetCoins == 0)
            {
                return GetLabelCoins();
            }
            return _targetCoins;
        }

        public virtual long GetLabelCoins()
        {
            if (_coinsLabel.text.Trim() == string.Empty)
            {
                return 0;
            }

            // Commas are stripped before parsing, so 1,234,567 reads as 1234567; any other
            // non-numeric text throws.
            return long.Parse(_coinsLabel.text.Replace(",", string.Empty));
        }

        private IEnumerator AddCoins(float time, float delay, long addedCoins)
        {
            // The delay uses scaled time, while the steps below use WaitForSecondsRealtime, which
            // ignores Time.timeScale.
            yield return new WaitForSeconds(delay);
            long initCoins = _labelCoins;
            long alreadyAddedCoins = 0;
            double st = TimeUtils.GetCurrentSeconds();
            // With zero coins the loop is skipped and the target is shown at once. Comparing
            // absolute values lets negative amounts count down.
            while (Mathf.Abs(alreadyAddedCoins) < Mathf.Abs(addedCoins) && addedCoins != 0)
            {
                if (isStoped)
                {
                    ShowLabelCoins(_targetCoins);
                    yield break;
                }
                yield return new WaitForSecondsRealtime(DELTA_TIME);
                double pastTime = TimeUtils.GetCurrentSeconds() - st;
                // Progress is proportional to elapsed time, so adding 1,000 over 2 s shows init +
                // 250 after 0.5 s. The clamp below caps overshoot at the full amount, which also
                // ends the loop.
                alreadyAddedCoins = (long)(addedCoins * (pastTime / time));
                if (Mathf.Abs(alreadyAddedCoins) > Mathf.Abs(addedCoins))
                {
                    alreadyAddedCoins = addedCoins;
                }
                ShowLabelCoins(initCoins + alreadyAddedCoins);
            }
            ShowLabelCoins(_targetCoins);
            isAddCoins = false;
            Debug.LogFormat("--- transform: {0}, init coins:{1}, added: {2}, now:{3}", transform.name, initCoins, addedCoins, GetLabelCoins());
            isStoped = true;
        }

        public virtual void ShowLabelCoins(long coins)
        {
            // The custom format 0,0 has two digit placeholders and would pad 5 to 05, so single
            // digits are printed plainly. Negative values also take this branch and are shown
            // without separators.
            if (coins < 10)
            {
                _coinsLabel.text = coins.ToString();
            }
            else
            {
                _coinsLabel.text = string.Format("{0:0,0}", coins);
            }
        }

        /// <summary>
        /// Sets the target without stopping a running count.
        /// </summary>
        public void SetLabelCoins(long coins)
        {
            ShowLabelCoins(coins);
            _targetCoins = coins;
        }

        public virtual void StopAddCoins()
        {
            if (_addingCoroutine != null)
            {
                isStoped = true;
                StopCoroutine(_addingCoroutine);
                Debug.Log("label_name:" + transform.name + "   停止加钱    target_Coins:" + GetTargetCoins());
                ShowLabelCoins(_targetCoins);
                _addingCoroutine = null;
            }
            else
            {
                Debug.Log("没有可以停止的加钱携程");
            }
        }
    }
}
