/*
 * Opens a test panel under the TopView object after enough clicks on this button within a window
 * of about four seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TestBackdoorBtn : MonoBehaviour
{
    private int pressCount = 0;

    /// <summary>
    /// 计时器.
    /// </summary>
    private Coroutine testTimer = null;
    /// <summary>
    /// 后门打开.
    /// </summary>
    private GameObject backdoor = null;

    private void Awake()
    {
        Button button = gameObject.GetComponent<Button>();
        button.onClick.AddListener(() => OnTestButtonClick());
    }

    /// <summary>
    /// 点击灰度条，存储行动点击次数.
    /// 点击够指定，打开点击效果.
    /// </summary>
    private void OnTestButtonClick()
    {
        // Clicks do nothing unless the device country is CN or Platform() is true, and they also
        // do nothing while the panel exists. Unity's == treats a destroyed panel as null, so
        // clicks work again once the panel is gone.
        if ( GameManager.DeviceCountry != "CN" && !PlatformHelper.GetPlatformHelper().Platform()) {
            return;
        }
        if (backdoor != null ) {
            return;
        }

        int limit = 10;
        pressCount++;
        Debug.Log("按下" + pressCount + "次");

        if (testTimer == null)
        {
            // The first click starts a 4-second realtime window, unaffected by timeScale, after
            // which the count is cleared.
            this.testTimer = this.StartCoroutine(TestButtonTimer());
        }

        if (!ServerHelper.IsProduction() || PlatformHelper.GetPlatformHelper().Platform() ) {
            // Outside production, or when Platform() is true, one click is enough; otherwise it
            // takes 10.
            limit = 1;
        }

        if (pressCount >= limit)
        {
            Debug.Log("启动后门");
            pressCount = 0;

            backdoor = Instantiate(TalviVan.LobbyResourcesLoader.GameBase.GetGameObject( "basegame__test__fab_test_backdoor" ), GameObject.Find("TopView").transform);
            backdoor.AddComponent<TalviVan.TestBackdoorController>();
	    // Moving the panel to the end of its siblings makes it draw above them.
	    backdoor.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// 计时完成，清零.
    /// </summary>
    /// <returns></returns>
    private IEnumerator TestButtonTimer()
    {
        yield return new WaitForSecondsRealtime(4);
        Debug.Log("重置计时");
        pressCount = 0;
        StopCoroutine(this.testTimer);
        this.testTimer = null;
    }
}
