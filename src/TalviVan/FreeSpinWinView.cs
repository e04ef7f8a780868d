/*
 * Shows the dialog that reports the coins won in a free-spin round and pays them out when its
 * collect button is pressed. InitFreeSpinWinView is the entry point: it pushes all reel results to
 * the backend, clears fixed item images, stores the amount and calls Show to fill the label and
 * hook the button. Collecting animates the top bar's coin counter and destroys the dialog.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TalviVan
{
    // freespin赢钱框的script
    public class FreeSpinWinView : MonoBehaviour
    {
        private long coins;
        public bool IsShow { get; private set; }

        void Awake()
        {
            // At a 1080-high layout the content gets a uniform scale. At any other height it gets
            // the 1280-based scale and the dialog is moved onto the play bar's base panel.
            if (ThemeConfigPool.GetCurrentConfig().resolution.Height != 1080)
            {
                transform.GetChild(0).localScale = DynamicAdaptation.GetScaleVector3For1280(transform);
                transform.position = PlayBarUIController.Instance.basePanel.transform.position;
            }
            else
            {
                transform.GetChild(0).localScale = DynamicAdaptation.GetScaleUniform(transform);
            }
            // AddComponent takes a type here, so which behaviour is attached to the content is
            // decided by SlotsClasses.
            transform.GetChild(0).gameObject.AddComponent(SlotsClasses.GetDefault().GetFreeStatementFreeSpin());
        }

        public void InitFreeSpinWinView(long coins)
        {
            SlotsSoundPlayer.Instance.PlayCollectDialogOpen();
            Debug.Log("初始化freespin赢钱窗口   InitFreeSpinWinView");
            RotationController.Instance.PushAllResultIntoBackend();
            FindObjectOfType<TopViewPort>().DestroyFixedItemImages(null);
            this.coins = coins;
            IsShow = false;
            Show();
        }

        public void Show()
        {
            Button btnCollect = TranformHelper.FindTransformWithName(transform, "collect").GetComponent<Button>();
            btnCollect.onClick.AddListener(() =>
            {
                OnClickButtonClick();
            });
            // The "0,0" pattern would pad single digits, showing 5 as "05", so amounts under 10
            // use plain ToString.
            if (coins < 10)
                TranformHelper.FindTransformWithName(transform, "label_win").GetComponent<Text>().text = coins.ToString();
            else
                TranformHelper.FindTransformWithName(transform, "label_win").GetComponent<Text>().text = string.Format("{0:0,0}", coins);
            IsShow = true;
        }


        public void OnClickButtonClick()
        {
            // Outside production, collecting is refused when the top bar label plus this win
            // differs from the user's stored coins; the error is logged and the dialog stays open.
            // In production this check is skipped and the coins are always added.
            if (TopBarUIController.Instance.add_user_coins.GetLabelCoins() + coins != EvleRio.UserData.user.GetCoins() && !ServerHelper.IsProduction())
            {
                Debug.LogError("user text coins:" + TopBarUIController.Instance.add_user_coins.GetLabelCoins() + "  totalWin coins:" + coins + "   user coins:" + EvleRio.UserData.user.GetCoins());
                return;
            }
            Debug.Log("user text coins:" + TopBarUIController.Instance.add_user_coins.GetLabelCoins() + "  totalWin coins:" + coins + "   user coins:" + EvleRio.UserData.user.GetCoins());

            TopBarUIController.Instance.add_user_coins.AddCoins(coins, 2f, 0f);
            IsShow = false;
            SlotsSoundPlayer.Instance.PlayCollectDialogClose();
            Destroy(gameObject);
        }
    }
}
