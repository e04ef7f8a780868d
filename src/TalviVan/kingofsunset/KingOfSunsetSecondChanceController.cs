/*
 * Runs a three-card second-chance pick. Clicking a card reveals whether the spin result grants
 * free spins, the other cards flip 0.7 seconds later, and after four seconds the spin button is
 * re-enabled and the panel destroys itself. Awake finds the cards and highlights by name and wires
 * each button to CardOnClick through Card0 to Card2. The kingOfSunsetSpinResult field must be set
 * before any click, since CardOnClick reads SecondChance and FreeSpinCount from it. Other code can
 * read destroyed to learn when the panel is gone.
 */
using EvleRio;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.kingofsunset
{
    public class KingOfSunsetSecondChanceController : MonoBehaviour
    {
        /// <summary>
        /// Both arrays hold three entries, matching the 0 to 2 loops; index i maps to the objects
        /// named select_(i+1) and card_(i+1).
        /// </summary>
        private Image[] selects = new Image[3];
        private GameObject[] cards = new GameObject[3];
        public KingOfSunsetSpinResult kingOfSunsetSpinResult;
        /// <summary>
        /// Set to true just before OnSelected destroys the panel's game object.
        /// </summary>
        public bool destroyed = false;

        private void Awake()
        {
            for (int i = 0; i <= 2; i++)
            {
                selects[i] = TranformHelper.FindTransformWithName(transform, "select_" + (i + 1)).GetComponent<Image>();
                cards[i] = TranformHelper.FindTransformWithName(transform, "card_" + (i + 1)).gameObject;
            }

            cards[0].GetComponent<Button>().onClick.AddListener(Card0);
            cards[1].GetComponent<Button>().onClick.AddListener(Card1);
            cards[2].GetComponent<Button>().onClick.AddListener(Card2);
        }

        public void Card0()
        {
            CardOnClick(0);
        }

        public void Card1()
        {
            CardOnClick(1);
        }

        public void Card2()
        {
            CardOnClick(2);
        }

        /// <summary>
        /// buttonCount is the clicked card index, 0 to 2, and indexes both selects and cards.
        /// </summary>
        void CardOnClick(int buttonCount)
        {
            selects[buttonCount].gameObject.SetActive(true);
            // A SecondChance of 1 means a win; any other value, including the default 0, takes the
            // losing branch.
            if (kingOfSunsetSpinResult.SecondChance == 1)
            {
                cards[buttonCount].GetComponent<Image>().sprite = SlotsResourcesLoader.GetSprite($"{ThemeManager.GetInstance().GetThemeResourcesName()}/base/sec_scatter_true");
                StartCoroutine(ChangeOtherCards1(buttonCount));
                PlayBarUIController.Instance.SetBottomText("YOU WON " + kingOfSunsetSpinResult.FreeSpinCount + " FREE SPINS");
            }
            else
            {
                cards[buttonCount].GetComponent<Image>().sprite = SlotsResourcesLoader.GetSprite($"{ThemeManager.GetInstance().GetThemeResourcesName()}/base/sec_sorry_true");
                int realcard;
                // Random.Range with int bounds excludes 3, so this draws 0 to 2 and retries until
                // the value differs from the clicked card. This chooses which of the other two
                // cards shows the scatter.
                do
                {
                    realcard = Random.Range(0, 3);
                } while (realcard == buttonCount);
                StartCoroutine(ChangeOtherCards2(buttonCount, realcard));
            }

            DestroyCards();
            // The reveal coroutines wait 0.7 seconds, well before OnSelected's 4 seconds, so their
            // sprite changes run before the game object is destroyed.
            StartCoroutine(OnSelected());
        }

        /// <summary>
        /// 销毁按钮，防止重按
        /// </summary>
        private void DestroyCards()
        {
            for (int i = 0; i <= 2; i++)
            {
                Destroy(cards[i].GetComponent<Button>());
            }
        }

        private System.Collections.IEnumerator OnSelected()
        {
            yield return new WaitForSeconds(4f);
            BottomBarUIController.Instance.RefreshSpinBtn(SpinBtnState.SPIN_ENABLE);
            destroyed = true;
            Destroy(gameObject);
            StopCoroutine(OnSelected());
        }

        private System.Collections.IEnumerator ChangeOtherCards1(int buttonCount)
        {
            yield return new WaitForSeconds(0.7f);
            for (int i = 0; i <= 2; i++)
            {
                if (i != buttonCount)
                {
                    cards[i].GetComponent<Image>().sprite = SlotsResourcesLoader.GetSprite($"{ThemeManager.GetInstance().GetThemeResourcesName()}/base/sec_sorry_fail");
                }
            }

            StopCoroutine(ChangeOtherCards1(buttonCount));
        }

        private System.Collections.IEnumerator ChangeOtherCards2(int buttonCount, int realcard)
        {
            yield return new WaitForSeconds(0.7f);
            for (int i = 0; i <= 2; i++)
            {
                if (i != buttonCount)
                {
                    if (i == realcard)
                    {
                        cards[i].GetComponent<Image>().sprite = SlotsResourcesLoader.GetSprite($"{ThemeManager.GetInstance().GetThemeResourcesName()}/base/sec_scatter_faill");
                    }
                    else
                    {
                        cards[i].GetComponent<Image>().sprite = SlotsResourcesLoader.GetSprite($"{ThemeManager.GetInstance().GetThemeResourcesName()}/base/sec_sorry_fail");
                    }
                }
            }

            StopCoroutine(ChangeOtherCards2(buttonCount, realcard));
        }
    }
}
