/*
 * A debug panel switches between the "test" and "production" server sections of the "game"
 * resource and, in test state, builds a JSON filter for spin results from toggles and typed JSON.
 * Awake finds every child widget by name, wires each button and toggle, and opens in the state
 * ServerHelper reports. RefreshUI switches which widgets are visible and restores saved choices
 * from PlayerPrefs. While in test state, each toggle change or finished edit runs BuildTestData,
 * which rebuilds the filter and writes the choices back to PlayerPrefs. Confirm stores the server
 * and either applies the test data in place or, if the server changed, tears down loaded state and
 * reloads the start scene.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace TalviVan
{
    public class TestBackdoorController : MonoBehaviour
    {
        /// <summary>
        /// Captions and values for the remote and assets server; RefreshUI shows them only in
        /// production state.
        /// </summary>
        private Text label_remoteServer;
        private Text label_assetsServer;
        private Text remoteServer;
        private Text assetsServer;
        /// <summary>
        /// test and production also act as the state flag: the button for the current state is made
        /// non-interactable, and RefreshCurrentTestData reads production.interactable to know it is
        /// in test state.
        /// </summary>
        private Button test;
        private Button production;
        private Button confirm;
        private Button cancel;

        /// <summary>
        /// Outcome filters; when several in a group are on, BuildTestData uses only the first, in
        /// the order freeSpin, chooseFreeSpin and mini, minor, major, grand.
        /// </summary>
        private Toggle unitTest;
        private Toggle respin;
        private Toggle bigWin;
        private Toggle freeSpin;
        private Toggle chooseFreeSpin;
        private Toggle mini;
        private Toggle minor;
        private Toggle major;
        private Toggle grand;
        private InputField inputTestData;
        private InputField showData;

        private GameObject labelGroup;

        /// <summary>
        /// testState is the state picked in the panel; initState is the state at open time,
        /// compared on Confirm to choose between applying in place and reloading.
        /// </summary>
        private string testState;
        private string initState;
        /// <summary>
        /// Used only to display the host, port and resource path of each server.
        /// </summary>
        private JsonData testConfig;
        private JsonData productionConfig;

        private void Awake()
        {
            Text label = base.transform.GetComponentWithName<Text>("UID");
            label.text = "UserID:" + EvleRio.UserData.user.GetUserID().ToString();

            Text label_version = base.transform.GetComponentWithName<Text>("Version");
            label_version.text = "Version:" + Application.version;

            this.label_remoteServer = base.transform.FindTransformWithName("Label_remoteServer").GetComponent<Text>();
            this.label_assetsServer = base.transform.FindTransformWithName("Label_assetsServer").GetComponent<Text>();
            this.remoteServer = base.transform.FindTransformWithName("Label_remoteServer_Value").GetComponent<Text>();
            this.assetsServer = base.transform.FindTransformWithName("Label_assetsServer_Value").GetComponent<Text>();
            this.test = base.transform.FindTransformWithName("Button_test").GetComponent<Button>();
            this.production = base.transform.FindTransformWithName("Button_production").GetComponent<Button>();
            this.confirm = base.transform.FindTransformWithName("Button_confirm").GetComponent<Button>();
            this.cancel = base.transform.FindTransformWithName("Button_cancel").GetComponent<Button>();

            this.unitTest = base.transform.FindTransformWithName("Toggle_unitTest").GetComponent<Toggle>();
            this.respin = base.transform.FindTransformWithName("Toggle_respin").GetComponent<Toggle>();
            this.bigWin = base.transform.FindTransformWithName("Toggle_bigWin").GetComponent<Toggle>();
            this.freeSpin = base.transform.FindTransformWithName("Toggle_freeSpin").GetComponent<Toggle>();
            this.chooseFreeSpin = base.transform.FindTransformWithName("Toggle_chooseFreeSpin").GetComponent<Toggle>();
            this.mini = base.transform.FindTransformWithName("Toggle_mini").GetComponent<Toggle>();
            this.minor = base.transform.FindTransformWithName("Toggle_minor").GetComponent<Toggle>();
            this.major = base.transform.FindTransformWithName("Toggle_major").GetComponent<Toggle>();
            this.grand = base.transform.FindTransformWithName("Toggle_grand").GetComponent<Toggle>();
            this.inputTestData = base.transform.FindTransformWithName("Input_testdata").GetComponent<InputField>();
            this.showData = base.transform.FindTransformWithName("Input_showdata").GetComponent<InputField>();
            this.labelGroup = base.transform.FindTransformWithName("LabelGroup").gameObject;

            this.test.onClick.AddListener(() => { this.BtnTestOnClick(); });
            this.production.onClick.AddListener(() => { this.BtnProOnClick(); });
            this.confirm.onClick.AddListener(() => { this.BtnConfirmOnClick(); });
            this.cancel.onClick.AddListener(() => { this.BtnCancelOnClick(); });
            // Every toggle and both input fields rebuild the preview; the typed JSON is parsed
            // only when editing ends, not on every keystroke.
            this.unitTest.onValueChanged.AddListener((bool isOn) => { this.RefreshCurrentTestData(); });
            this.respin.onValueChanged.AddListener((bool isOn) => { this.RefreshCurrentTestData(); });
            this.bigWin.onValueChanged.AddListener((bool isOn) => { this.RefreshCurrentTestData(); });
            this.freeSpin.onValueChanged.AddListener((bool isOn) => { this.RefreshCurrentTestData(); });
            this.chooseFreeSpin.onValueChanged.AddListener((bool isOn) => { this.RefreshCurrentTestData(); });
            this.mini.onValueChanged.AddListener((bool isOn) => { this.RefreshCurrentTestData(); });
            this.minor.onValueChanged.AddListener((bool isOn) => { this.RefreshCurrentTestData(); });
            this.major.onValueChanged.AddListener((bool isOn) => { this.RefreshCurrentTestData(); });
            this.grand.onValueChanged.AddListener((bool isOn) => { this.RefreshCurrentTestData(); });
            this.inputTestData.onEndEdit.AddListener((string call) => { this.RefreshCurrentTestData(); });
            this.showData.onValueChanged.AddListener((string call) => { this.RefreshCurrentTestData(); });

            // The resource is parsed once per section, and both the "test" and "production"
            // sections are read.
            this.testConfig = JsonMapper.ToObject(Resources.Load("game").ToString())["test"];
            this.productionConfig = JsonMapper.ToObject(Resources.Load("game").ToString())["production"];
            // initState is captured before any click so Confirm can tell whether the server
            // changed.
            this.initState = ServerHelper.GetServerName();
            RefreshUI(this.initState);
            this.testState = this.initState;
        }

        /// <summary>
        /// Any state other than "production" or "test" leaves the widgets untouched.
        /// </summary>
        void RefreshUI(string state)
        {
            if (state == "production")
            {
                this.production.interactable = false;
                this.test.interactable = true;
                this.label_remoteServer.gameObject.SetActive(true);
                this.label_assetsServer.gameObject.SetActive(true);
                this.remoteServer.gameObject.SetActive(true);
                this.assetsServer.gameObject.SetActive(true);

                // For example, a remote_host of h and a remote_port of 80 display as "h:80".
                remoteServer.text = JsonUtil.GetString(this.productionConfig, "remote_host") + ":" + JsonUtil.GetString(this.productionConfig, "remote_port");
                assetsServer.text = JsonUtil.GetString(this.productionConfig, "resource_path");

                // production.interactable is already false at this point, so the onValueChanged
                // callbacks fired by these resets skip the rebuild and do not overwrite the saved
                // PlayerPrefs choices.
                this.unitTest.isOn = false;
                this.respin.isOn = false;
                this.bigWin.isOn = false;
                this.freeSpin.isOn = false;
                this.chooseFreeSpin.isOn = false;
                this.mini.isOn = false;
                this.minor.isOn = false;
                this.major.isOn = false;
                this.grand.isOn = false;
                this.unitTest.gameObject.SetActive(false);
                this.respin.gameObject.SetActive(false);
                this.bigWin.gameObject.SetActive(false);
                this.freeSpin.gameObject.SetActive(false);
                this.chooseFreeSpin.gameObject.SetActive(false);
                this.mini.gameObject.SetActive(false);
                this.minor.gameObject.SetActive(false);
                this.major.gameObject.SetActive(false);
                this.grand.gameObject.SetActive(false);
                this.inputTestData.gameObject.SetActive(false);
                this.showData.gameObject.SetActive(false);
                this.labelGroup.SetActive(false);
            }
            else if (state == "test")
            {
                this.production.interactable = true;
                this.test.interactable = false;

                remoteServer.text = JsonUtil.GetString(this.testConfig, "remote_host") + ":" + JsonUtil.GetString(this.testConfig, "remote_port");
                assetsServer.text = JsonUtil.GetString(this.testConfig, "resource_path");

                this.label_remoteServer.gameObject.SetActive(false);
                this.label_assetsServer.gameObject.SetActive(false);
                this.remoteServer.gameObject.SetActive(false);
                this.assetsServer.gameObject.SetActive(false);
                this.unitTest.gameObject.SetActive(true);
                this.respin.gameObject.SetActive(true);
                this.bigWin.gameObject.SetActive(true);
                this.freeSpin.gameObject.SetActive(true);
                this.chooseFreeSpin.gameObject.SetActive(true);
                this.mini.gameObject.SetActive(true);
                this.minor.gameObject.SetActive(true);
                this.major.gameObject.SetActive(true);
                this.grand.gameObject.SetActive(true);
                this.inputTestData.gameObject.SetActive(true);
                this.showData.gameObject.SetActive(true);
                this.labelGroup.SetActive(true);


                // All saved values are read into locals before any toggle is set, because each
                // isOn change below fires a rebuild that rewrites these same keys from
                // half-restored toggles.
                int savedRespin = PlayerPrefs.GetInt("TestConfigRespin", 0);
                int savedBigWin = PlayerPrefs.GetInt("TestConfigBigWin", 0);
                string savedFreeSpin = PlayerPrefs.GetString("TestConfigFreeSpin", string.Empty);
                string savedJackpot = PlayerPrefs.GetString("TestConfigJackpot", string.Empty);
                string savedTestData = PlayerPrefs.GetString("TestConfigTestData", "{}");
                // The unit-test toggle comes from GameConfig, not from PlayerPrefs.
                this.unitTest.isOn = EvleRio.GameConfig.unit_test == 0 ? false : true;
                this.respin.isOn = savedRespin == 0 ? false : true;
                this.bigWin.isOn = savedBigWin == 0 ? false : true;
                // Each pair shares one string key, so at most one free-spin toggle and one jackpot
                // toggle are restored on.
                this.freeSpin.isOn = savedFreeSpin == "FreeSpin";
                this.chooseFreeSpin.isOn = savedFreeSpin == "ChooseFreeSpin";
                this.mini.isOn = savedJackpot == "Mini";
                this.minor.isOn = savedJackpot == "Minor";
                this.major.isOn = savedJackpot == "Major";
                this.grand.isOn = savedJackpot == "Grand";
                this.inputTestData.text = savedTestData;
                // The final rebuild runs after the input text is restored and saves every key
                // again from the fully restored state.
                RefreshCurrentTestData();
            }
        }

        /// <summary>
        /// Only in test state. BuildTestData runs and saves even when unit test is on; the preview
        /// then shows a label instead of the JSON, and shows an error text when parsing fails.
        /// </summary>
        void RefreshCurrentTestData()
        {
            if (this.production.interactable)
            {
                var testData = BuildTestData();
                if (this.unitTest.isOn)
                {
                    this.showData.text = "Unit Test";
                }
                else if (testData == null)
                {
                    this.showData.text = "Error Test Data";
                }
                else
                {
                    this.showData.text = JsonMapper.ToJson(testData);
                }
            }
        }

        /// <summary>
        /// Starts from the typed JSON, then overlays one key per enabled filter. For example, input
        /// "{}" with respin and bigWin on gives {"respin_count":{"$gt":0},"win_ratio":{"$gt":8}}.
        /// Every call also saves the toggles and input to PlayerPrefs, so a preview alone persists
        /// the choices.
        /// </summary>
        JsonData BuildTestData()
        {
            JsonData testData = new JsonData();
            if (this.inputTestData.text != null)
            {
                // An empty field is replaced in the UI by "{}", which parses to an empty object.
                if (this.inputTestData.text.Length < 1)
                {
                    this.inputTestData.text = "{}";
                }
                // The input is saved only if it parses. On a parse error no toggle is saved
                // either, and null makes callers show an error or abort.
                try
                {
                    testData = JsonMapper.ToObject(this.inputTestData.text);
                    PlayerPrefs.SetString("TestConfigTestData", this.inputTestData.text);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    return null;
                }
            }

            if (this.respin.isOn)
            {
                testData["respin_count"] = new JsonData();
                testData["respin_count"]["$gt"] = 0;
                PlayerPrefs.SetInt("TestConfigRespin", 1);
            }
            else
            {
                PlayerPrefs.SetInt("TestConfigRespin", 0);
            }
            if (this.bigWin.isOn)
            {
                testData["win_ratio"] = new JsonData();
                testData["win_ratio"]["$gt"] = 8;
                PlayerPrefs.SetInt("TestConfigBigWin", 1);
            }
            else
            {
                PlayerPrefs.SetInt("TestConfigBigWin", 0);
            }
            if (this.freeSpin.isOn)
            {
                // Choosing plain free spin empties any choose_free_spin value the typed JSON
                // carries, and the other branch does the reverse, so the two filters are not both
                // set.
                if (JsonUtil.GetJsonData(testData, "choose_free_spin") != null)
                {
                    testData["choose_free_spin"].Clear();
                }
                testData["free_spin_count"] = new JsonData();
                testData["free_spin_count"]["$gt"] = 0;
                PlayerPrefs.SetString("TestConfigFreeSpin", "FreeSpin");
            }
            else if (this.chooseFreeSpin.isOn)
            {
                if (JsonUtil.GetJsonData(testData, "free_spin_count") != null)
                {
                    testData["free_spin_count"].Clear();
                }
                testData["choose_free_spin"] = 1;
                PlayerPrefs.SetString("TestConfigFreeSpin", "ChooseFreeSpin");
            }
            else
            {
                PlayerPrefs.SetString("TestConfigFreeSpin", string.Empty);
            }
            // PlayerPrefs stores the capitalised name that RefreshUI compares against, while the
            // JSON gets the lowercase name.
            if (this.mini.isOn)
            {
                testData["jackpot_type"] = "mini";
                PlayerPrefs.SetString("TestConfigJackpot", "Mini");
            }
            else if (this.minor.isOn)
            {
                testData["jackpot_type"] = "minor";
                PlayerPrefs.SetString("TestConfigJackpot", "Minor");
            }
            else if (this.major.isOn)
            {
                testData["jackpot_type"] = "major";
                PlayerPrefs.SetString("TestConfigJackpot", "Major");
            }
            else if (this.grand.isOn)
            {
                testData["jackpot_type"] = "grand";
                PlayerPrefs.SetString("TestConfigJackpot", "Grand");
            }
            else
            {
                PlayerPrefs.SetString("TestConfigJackpot", string.Empty);
            }
            return testData;
        }

        /// <summary>
        /// The state buttons only change the panel; nothing is stored until Confirm.
        /// </summary>
        void BtnTestOnClick()
        {
            this.testState = "test";
            RefreshUI(testState);
        }

        void BtnProOnClick()
        {
            this.testState = "production";
            RefreshUI(testState);
        }

        /// <summary>
        /// SetServer runs before the test data is validated, so an early return on bad JSON still
        /// leaves the new server stored and the panel open.
        /// </summary>
        void BtnConfirmOnClick()
        {
            ServerHelper.SetServer(testState);
            if (this.testState == "test")
            {
                PlayerPrefs.SetInt("TestUnit", this.unitTest.isOn ? 1 : 0);
                Debug.LogWarning("testState = " + testState + "   initState = " + initState);
                var testData = BuildTestData();
                if (testData == null)
                {
                    return;
                }
                PlayerPrefs.SetString("TestData", JsonMapper.ToJson(testData));
                Debug.Log("记录TestData:" + JsonMapper.ToJson(testData));
                // With the server unchanged, GameConfig receives the values directly and the panel
                // closes; otherwise the game reloads through SwitchServer without setting
                // GameConfig here.
                if (testState == initState)
                {
                    EvleRio.GameConfig.SetUnitTest(PlayerPrefs.GetInt("TestUnit"));
                    EvleRio.GameConfig.SetTestData(testData);
                    this.BtnCancelOnClick();
                }
                else
                {
                    SwitchServer();
                }

            }
            else if (testState == initState)
            {
                this.BtnCancelOnClick();
            }
            else
            {
                SwitchServer();
            }
        }

        /// <summary>
        /// Releases the theme session, asset-bundle loaders and caches, then unloads unused assets.
        /// DestroyImmediate removes the GameManager object at once, not at the end of the frame,
        /// before the start scene loads.
        /// </summary>
        void SwitchServer()
        {
            if (ThemeSession.Instance != null)
                ThemeSession.Instance.Clear();
            ResourcesLoader.ClearAssetBundleLoader(BundleType.slots_theme);
            SlotsResourcesLoader.ClearCache();
            ResourcesLoader.ClearAssetBundleLoader(BundleType.slots_basejackpot);
            ResourcesLoader.ClearSeriesAssetBundleLoader(BundleType.none);
            Resources.UnloadUnusedAssets();
            UnityEngine.Object.DestroyImmediate(GameManager.Instance.gameObject);
            UnityEngine.SceneManagement.SceneManager.LoadScene("start");
        }


        /// <summary>
        /// Closing keeps whatever the previews already saved to PlayerPrefs.
        /// </summary>
        void BtnCancelOnClick()
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }

        /// <summary>
        /// Parents the panel prefab under the given transform or, by default, under the object
        /// named TopView. AddComponent runs Awake on the new widgets, and SetAsLastSibling draws
        /// the panel above its siblings.
        /// </summary>
        public static GameObject OpenAndInitTestBackdoor(Transform transform = null)
        {
            GameObject test_backdoor;
            if (transform == null)
            {
                test_backdoor = GameObject.Instantiate(LobbyResourcesLoader.GameBase.GetGameObject("basegame__test__fab_test_backdoor"), GameObject.Find("TopView").transform);
            }
            else
            {
                test_backdoor = GameObject.Instantiate(LobbyResourcesLoader.GameBase.GetGameObject("basegame__test__fab_test_backdoor"), transform);
            }
            test_backdoor.AddComponent<TestBackdoorController>();
            test_backdoor.transform.SetAsLastSibling();
            return test_backdoor;
        }
    }
}
