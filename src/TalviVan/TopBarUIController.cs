/*
 * Finds the level label, its progress bar and the coin text among its children by name when it
 * wakes, and hooks a home button that ends the current spin session and loads the lobby scene. The
 * static Instance points at this component from Awake until OnDestroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;






namespace TalviVan
{
    public class TopBarUIController : MonoBehaviour
    {
        public static TopBarUIController Instance;
        public AddUserCoins add_user_coins;

        public Text user_level;
        public Image user_level_bar;


		private void Awake()
        {
            Instance = this;
            Init();
        }

        private void Init()
        {
            user_level = TranformHelper.FindRectTransformWithName(transform, "Label_Lev").GetComponent<Text>();
            // The bar is searched under the label's parent, so the label lookup must run first.
            user_level_bar = TranformHelper.FindRectTransformWithName(user_level.transform.parent, "Lev_Bar").GetComponent<Image>();
             
            var home_btn = TranformHelper.FindRectTransformWithName(transform, "Home").GetComponent<Button>();
            home_btn.onClick.AddListener(() => HomeOnClick());

            var chips_text = TranformHelper.FindTransformWithName(transform, "chips_text");
            // The coin display is added only when chips_text lacks one.
            if (chips_text.GetComponent<AddUserCoins>() == null)
            {
                add_user_coins = chips_text.gameObject.AddComponent<AddUserCoins>();
            }
            else
            {
                add_user_coins = chips_text.GetComponent<AddUserCoins>();
            }
       }

        private void HomeOnClick()
        {
            try
            {

                BaseSoundPlayer.Instance.PlayButtonClick();
                ThemeController.Instance.OnSpinExit();
                ThemeSession.Instance.Clear();
                
            }
            catch (System.Exception ex)
            {
                Debug.LogException(ex);
            }
            finally
            {
                // Runs in finally, so the lobby scene still loads if any cleanup call throws; that
                // exception is only logged.
                SceneManager.LoadScene("Loading_lobby");
            }

		}
		private void OnDestroy()
		{
            // Later reads of Instance get null rather than a destroyed component.
            Instance = null;
		}
	}
}
