using EvleRio;
using EvviRex;
using TalviVan;
using QuariVia;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	public static bool updateForceEnd = true;

	public BasePop NetErrorPop { get; private set; }
	GameObject mButton_Center;
	GameObject mButton_Left;
	GameObject mButton_Right;
	public GameObject canvas;
	public GameObject systemParent;
	public static GameManager Instance { get; private set; }

	public static string PackName;
	public static string Version;
	public static string InstallReferrer;
	public static string DeviceID;
	public static string DeviceFbId;
	public static string DeviceModel;
	public static string DeviceSystem;
	public static string DeviceCountry;
	public static string DeviceLanguage;
	public static string FierBaseDeviceID;
	public static string Unity_DeviceID;
	public static string Comefrom;
	public static float normal_theme_list_x;
	public static float vip_theme_list_x;
	public static int login_lobby;
	public bool readyEnterLobby;
	public bool isUserReady;

	private void Awake () {
		GameConfig.SetCurScene ("start");
		gameObject.AddComponent<ExceptionHandler> ();
		gameObject.AddComponent<UserEventHandler> ();
		gameObject.AddComponent<FaceBookAd> ();
		GetAppInfo ();
		GetDeviceInfo ();
		InitBugly ();
		NetErrorPop = null;
		Instance = this;
		DontDestroyOnLoad (this);
		Screen.sleepTimeout = 300;
		// 初始化音效服务
		BaseSoundPlayer.Init (gameObject.AddComponent<AudioSource> ());
		MessageHandlers.AddListener ("networking_status", ((ReceiveMessage message) => {
			SendMessage ("OnNetWorkingStatusChanged", message);
		}));

		MessageHandlers.AddListener ("register", ((ReceiveMessage message) => {
			SendMessage (nameof (RegisterResponse), message);
		}));

		MessageHandlers.AddListener ("get_profile", ((ReceiveMessage message) => {
			SendMessage (nameof (UserResponse), message);
		}));
	}
	private void InitBugly () {
#if (UNITY_IPHONE || UNITY_ANDROID) && DREAM_SPIN_RELEASE
		//关闭Bugly的调试日志
		BuglyAgent.ConfigDebugMode (false);
		//初始化SDK
		BuglyAgent.InitWithAppId ("YOUR_BUGLY_APP_ID");
		//开启异常自动捕获
		BuglyAgent.EnableExceptionHandler ();

		BuglyAgent.ConfigDefault (InstallReferrer, Version, "new", 0);
		SetUserId ();
#endif
	}

	public void SetSceneData () {
		BuglyAgent.AddSceneData ("scene", GameConfig.scene_name);
	}

	public void SetUserId () {
		if (PlayerPrefs.HasKey ("user_id")) {
			BuglyAgent.SetUserId (PlayerPrefs.GetInt ("user_id", 0).ToString ());
		}
	}

	public void SetLoadResName (string name) {
		BuglyAgent.AddSceneData ("resName", name);
	}

	private void RegisterResponse (ReceiveMessage message) {
		if (message.Code == 100020) {
			Debug.LogError ("register message time out!" + message);
			MessageSender.getInstance ().Profile (null);
		} else if (message.Code != 0) {
			Debug.LogError ("register message error!");
			return;
		} else {
			Debug.Log ("register message：" + message.ToString ());
			UpdateInfo.GetInstance ().BuildRegisterData (message.Data);
			StartCoroutine (CheckVersion ());
		}
	}

	private void UserResponse (ReceiveMessage message) {
		if (message.Code == 100020) {
			Debug.LogError ("user message time out! " + message.ToString ());
			MessageSender.getInstance ().Profile (null);
		} else if (message.Code != 0) {
			Debug.LogError ("user message error!");
		} else {
			UserData.user.UpdateData (message.Data);
			UserData.wheelData.UpdateData (message.Data);
			int remaining = JsonUtil.GetInt (message.Data, "timing_bonus");
			TimeBonusData.GetTimeBonus ().RefreshTiming (remaining);
			isUserReady = true;
		}
	}

	private IEnumerator CheckVersion () {
		GameObject forceUpdate = null;
		try {
			if (UpdateInfo.GetInstance ().IsForceUpdate ()) {
				updateForceEnd = false;
				forceUpdate = ForceUpdatePop.OpenForceUpdate (true);
			} else if (UpdateInfo.GetInstance ().IsUpdateTip ()) {
				updateForceEnd = false;
				forceUpdate = ForceUpdatePop.OpenForceUpdate (false);
			}
		} catch (Exception e) {
			Debug.LogException (e);
			forceUpdate = null;
		}
		yield return new WaitUntil (() => forceUpdate == null);
		updateForceEnd = true;
	}

	private void Start () {
		string jsonText = ((TextAsset) Resources.Load ("game")).ToString ();
		var json = LitJson.JsonMapper.ToObject (jsonText);
		var header = JsonUtil.GetJsonData (json, ServerHelper.GetServerName ());
		GameConfig.Init (header);

		if (!ServerHelper.IsProduction ()) {
			GameConfig.SetUnitTest (PlayerPrefs.GetInt ("TestUnit", 0));
			GameConfig.SetTestData (LitJson.JsonMapper.ToObject (PlayerPrefs.GetString ("TestData", "{}")));
		} else {
			GameConfig.SetTestData (null);
		}
		NetworkingManager.Init ();
		UserData.user = new DreamUser ();
		UserData.wheelData = new DreamWheel ();
		UserData.faceBook = new FaceBookData (FaceBookData.GetLocalFBID (), FaceBookData.GetLocalFBName ());

		// 执行登录逻辑
		UserData.user.Login ();

		gameObject.AddComponent<AudioListener> ();
		EnterLoadingGameScene ();
		AudioCtrl.GetInstance ().ReadState ();
		AdvertisePlayer.GetInstance ().Initialize ();
	}

	/// <summary>
	/// 应用信息初始化
	/// </summary>
	void GetAppInfo () {
		PackName = Application.identifier;
		Version = Application.version;
		InstallReferrer = PlayerPrefs.GetString ("InstallReferrer", null);
	}

	/// <summary>
	/// 设备信息初始化
	/// </summary>
	private void GetDeviceInfo () {
		DeviceID = SystemInfo.deviceUniqueIdentifier;
		DeviceSystem = SystemInfo.operatingSystem;
		DeviceModel = SystemInfo.deviceModel;
		DeviceCountry = PlatformHelper.GetPlatformHelper ().GetCountryName ();
		DeviceLanguage = Application.systemLanguage.ToString ();
		DeviceFbId = FaceBookData.GetLocalFBID ();
	}

	private void OnNetWorkingStatusChanged (ReceiveMessage message) {
		switch ((CommonCode) message.Code) {
			case CommonCode.SUCCESS:
				ReconnectNet ();
				break;
			case CommonCode.NETWORKING_NOT_CONNECT:
			case CommonCode.NETWORKING_NOT_AVAILABLE:
				if (systemParent == null) {
					systemParent = Instantiate (canvas);
				}
				if ((NetErrorPop == null)) {
					GameObject errorPop = Instantiate (
						(Resources.Load ("prefabs/fab_Lost_pop") as GameObject),
						systemParent.transform,
						false
					);
					NetErrorPop = errorPop.AddComponent<NetErrorPop> ();
				}
				NetErrorPop.Open (true);
				break;
		}
	}

	private void ReconnectNet () {
		if (NetErrorPop != null) {
			NetErrorPop.Close ();
		}
	}

	void AddSPrite (GameObject go) {
		mButton_Left = go.transform.Find ("Btn_Left").gameObject;
		mButton_Center = go.transform.Find ("Btn_Center").gameObject;
		mButton_Right = go.transform.Find ("Btn_Right").gameObject;
		mButton_Left.SetActive (false);
		mButton_Center.SetActive (false);
		mButton_Right.SetActive (false);
	}

	protected void OnDestroy () {
		SlotsResourcesLoader.Destroy ();
		NetworkingManager.Exit ();
		AssetBundle.UnloadAllAssetBundles (true);
	}

	private void EnterLoadingGameScene () {
		Debug.Log ("GameConfig.default_theme : " + GameConfig.default_theme);
		if (!string.IsNullOrEmpty (GameConfig.default_theme)) {
			Theme.CurrentThemeName = GameConfig.default_theme;
			SceneManager.LoadScene ("Loading_theme");
		} else {
			SceneManager.LoadScene ("Loading_game");
		}

	}

	public void RunChangeValue (long start, long change, float time, float delay, Text Text) {
		StartCoroutine (RefreshUserCoins (start, change, time, delay, Text));
	}

	private IEnumerator RefreshUserCoins (long start, long change, float time, float delay, Text Text) {
		yield return new WaitForSeconds (delay);

		long changed = 0;
		long current = start;
		long add = (long) (change / (time / Time.fixedDeltaTime));
		if (add <= 0) {
			add = change;
		}
		Debug.Log ("++" + add);
		while (changed < change) {
			yield return new WaitForSeconds (Time.fixedDeltaTime / 2);
			current += add;
			if (current <= start + change) {
				Text.text = string.Format ("{0:0,0}", current);
			}
			changed += add;
		}
		Text.text = string.Format ("{0:0,0}", start + change);
	}

	// 获取安卓安装来源
	public void GetSourceRe (string message) {
		Debug.Log ("Android message info in Studio" + message);
		PlayerPrefs.SetString ("InstallReferrer", message);
	}
}
