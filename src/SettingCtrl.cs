/*
 * Drives the slide-out settings panel: the setting_btn toggle slides it in or out with iTween, and
 * a full-screen "dark" button, active only while the panel is open, closes it by switching the
 * toggle off. It also shows the Facebook section: either a sign-in button that waits for
 * "facebook_bind" server replies or, once an ID is known, the player's name and cached avatar. The
 * rest wires the audio toggle, the rate, support and terms buttons, the user id and version
 * labels, and a tap counter on the user id that opens a test panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalviVan;
using EvviRex;
using CalneTia;
using LitJson;
using EvleRio;
using UnityEngine.SceneManagement;

public class SettingCtrl : MonoBehaviour
{

    Toggle setting_btn;

    public GameObject sign_in;
    public GameObject facebook_info;
    Toggle audio_toggle;
    Text user_id;
    Text version;

    Button dark;

    Button user_id_btn;
    private int pressCount = 0;
    Coroutine testTimer = null;

    private GameObject backdoor = null;

    void Start()
    {
        // Created before InitFaceBookInfo, which may start an avatar download through it.
        FaceBookloader = new AssetsDownloader();
        setting_btn = TranformHelper.FindTransformWithName(transform, "setting_btn").GetComponent<Toggle>();
        setting_btn.onValueChanged.AddListener((bool isShow) =>
        {
            SettingPageCtrl(setting_btn.isOn);
        }
        );

        dark = TranformHelper.FindTransformWithName(transform.parent, "dark").GetComponent<Button>();
        dark.onClick.AddListener(() => DarkOnClick(dark));
        dark.gameObject.SetActive(false);

        InitFaceBookInfo();

        InitSettingData();


    }

    string email = "support@slots-studio.example";
    string subject = "Dream Of Vegas";


    void DarkOnClick(Button dark)
    {

        if (("dark").Equals(dark.name))
        {
            // Turning the toggle off fires its listener, which slides the panel back and hides
            // this overlay.
            setting_btn.isOn = false;
        }
    }


    void SettingPageCtrl(bool isShow)
    {
        if (isShow)
        {
            BaseSoundPlayer.Instance.PlayButtonClick();
            ShowSettingPage();
        }
        else
        {
            TakeBackSettingPage();
        }
    }

    void ShowSettingPage()
    {
        dark.gameObject.SetActive(true);

        // Slides to local x -354 over half a second; TakeBackSettingPage returns it to x 0.
        iTween.MoveTo(gameObject, iTween.Hash("x", -354, "isLocal", true, "time", 0.5f, "oncomplete", "DestroyResult", "oncompletetarget", gameObject));
    }

    void TakeBackSettingPage()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", 0, "isLocal", true, "time", 0.5f, "oncomplete", "DestroyResult", "oncompletetarget", gameObject));
        dark.gameObject.SetActive(false);
    }

    void InitFaceBookInfo()
    {

        if (string.IsNullOrEmpty(UserData.faceBook.GetID()))
        {
            sign_in.SetActive(true);
            facebook_info.SetActive(false);

            MessageHandlers.AddListener("facebook_bind", (ReceiveMessage message) =>
            {
                // SendMessage routes the reply by name to FaceBookSettingResponse on this
                // GameObject.
                SendMessage(nameof(FaceBookSettingResponse), message);
            });

            Button fackbook_btn = TranformHelper.FindTransformWithName(transform, "facebook_btn").GetComponent<Button>();
            fackbook_btn.gameObject.AddComponent<FBLoginScript>();
        }
        else
        {
            FaceBookAfter();
        }
    }

    //绑定FaceBook后
    void FaceBookAfter()
    {
        sign_in.SetActive(false);
        facebook_info.SetActive(true);

        //名字赋值
        Text user_name = TranformHelper.FindTransformWithName(transform, "facebook_name").GetComponent<Text>();
        string name = UserData.faceBook.GetName();

        // With no stored name the label is filled by LoadFaceBookName instead.
        if (string.IsNullOrEmpty(name))
        {
            StartCoroutine(LoadFaceBookName(user_name));
        }
        else
        {
            user_name.text = name;
        }

        //头像赋值
        user_image = TranformHelper.FindTransformWithName(transform, "facebook_image").GetComponent<Image>();
        // The avatar is cached per Facebook ID under this relative path and downloaded only when
        // the file is absent.
        FaceBookPath = "facebook/" + UserData.faceBook.GetID() + ".jpg";
        if (FileUtils.IsDownloadedFile(FaceBookPath))
        {
            StartCoroutine(LoadFaceBookIcon());
        }
        else
        {
            string fb = "https://graph.facebook.com/" + UserData.faceBook.GetID() + "/picture?type=large";
            StartCoroutine(FaceBookloader.Download(fb, FaceBookPath, string.Empty, FaceBookDownloaded));
        }
    }
    Image user_image;
    AssetsDownloader FaceBookloader;
    string FaceBookPath;

    public void FaceBookDownloaded(AssetsDownloader.Result result, UnityEngine.Networking.UnityWebRequest www)
    {
        // On any other result the image keeps its current sprite.
        if (result == AssetsDownloader.Result.Succeed)
        {
            StartCoroutine(LoadFaceBookIcon());
        }
    }

    public IEnumerator LoadFaceBookIcon()
    {
        string FBLocalPath = FileUtils.GetWWWFullPath(FaceBookPath, false);
        WWW www = new WWW(FBLocalPath);
        yield return www;
        if (www.isDone)
        {
            // Builds a sprite over the whole texture with its pivot at the bottom-left corner
            // (Vector2.zero).
            user_image.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
        }
    }

    public IEnumerator LoadFaceBookName(Text user_name)
    {
        user_name.text = string.Empty;

		// A fresh Facebook login is started only on the first lobby entry, and its success path
		// fetches the profile and overwrites this label in GetUserInfo; every path shows the
		// stored name meanwhile.
		if (GameConfig.scene_name.Contains("lobby") && LobbySceneManager.enter_lobby_count == 1)
		{
			FaceBook.FBLogin(LoginSucced, LoginFaild);
			user_name.text = GetUserName();
		}
		else
		{
			user_name.text = GetUserName();
		}

        yield return 0;
    }

    private string GetUserName()
    {
        // Falls back to the Facebook ID when no name has been stored under "Facebook_Name".
        return PlayerPrefs.GetString("Facebook_Name", UserData.faceBook.GetID());
    }

    public void LoginSucced(string userId)
    {
        FaceBook.LogCompletedRegistrationEvent("FaceBook Binding Success");
        FaceBook.GetUserInfo(GetUserInfo);
    }

    public void LoginFaild(bool isCancel, string errorInfo)
    {
        Debug.Log("FaceBook login faild ------isCancel " + isCancel + "-----errorInfo" + errorInfo);
        LoadingImage.Instance.Close();
    }

    public void GetUserInfo(string info)
    {
        Text user_name = TranformHelper.FindTransformWithName(transform, "facebook_name").GetComponent<Text>();
        Debug.LogError("-*-*--*"+info);

        // Stores the profile's "id" and "name", saves them, then shows the name.
        JsonData data = JsonMapper.ToObject(info);

        UserData.faceBook.SetFaceBookID(JsonUtil.GetString(data, "id"));
       
        UserData.faceBook.SetFaceBookName(JsonUtil.GetString(data, "name"));

        UserData.faceBook.Save();

        user_name.text = JsonUtil.GetString(data, "name");

    }

    void InitSettingData()
    {
        audio_toggle = TranformHelper.FindTransformWithName(transform, "audio").GetComponent<Toggle>();
        // The toggle state is kept under its own "audio_playe" key, separate from the
        // "music_player" key AudioCtrl writes; an absent key reads as off.
        audio_toggle.isOn = bool.Parse(PlayerPrefs.GetString("audio_playe", "False"));
        // Applying the loaded state at start re-saves it and pushes it to AudioCtrl, which resumes
        // the music player if one exists.
        AudioToggleCtrl(audio_toggle.isOn);
        audio_toggle.onValueChanged.AddListener((bool isShow) =>
        {
            AudioToggleCtrl(audio_toggle.isOn);
            BaseSoundPlayer.Instance.PlayButtonClick();
        });

        Button rate_us_btn = TranformHelper.FindTransformWithName(transform, "rate_us_btn").GetComponent<Button>();
        rate_us_btn.onClick.AddListener(() =>
        {
            BaseSoundPlayer.Instance.PlayButtonClick();
            PlatformHelper.GetPlatformHelper().CommentApp();
        });

        Button support = TranformHelper.FindTransformWithName(transform, "support").GetComponent<Button>();
        support.onClick.AddListener(() =>
        {
            BaseSoundPlayer.Instance.PlayButtonClick();
            PlatformHelper.GetPlatformHelper().SendEmails(null, email, subject);
        });

        Button termsofservice = TranformHelper.FindTransformWithName(transform, "termsofservice").GetComponent<Button>();
        termsofservice.onClick.AddListener(() =>
        {
            PlatformHelper.GetPlatformHelper().ToTerms0fService();
        });

        user_id = TranformHelper.FindTransformWithName(transform, "user_id").GetComponent<Text>();
        user_id.text = "User ID:" + UserData.user.GetUserID();
        user_id_btn = user_id.gameObject.AddComponent<Button>();
        // No visual transition, so the id label gives no feedback while being tapped.
        user_id_btn.transition = Selectable.Transition.None;
        user_id_btn.onClick.AddListener(() =>
        {
            OnTestButtonClick();
        });

        version = TranformHelper.FindTransformWithName(transform, "version").GetComponent<Text>();
        version.text = "Version: " + Application.version;

        // Appended when ServerHelper reports a non-production server.
        if (!ServerHelper.IsProduction())
        {
            version.text += " (TEST)";
        }
    }

    void OnTestButtonClick()
    {
        // Once the test panel exists, further taps are ignored.
        if (backdoor != null) { return; }

        // Number of taps needed; lowered to one below on a non-production server or when
        // Platform() returns true.
        var 测试环境激活次数 = 10;

        pressCount++;
        Debug.LogWarning("按下" + pressCount + "次");

        if (testTimer == null)
        {
            // The first tap starts a four-second realtime window, and the count resets when it
            // ends, so all ten taps must land within it; nine taps and then a pause start over.
            testTimer = StartCoroutine(TestButtonTimer());
        }

        if (!ServerHelper.IsProduction() || PlatformHelper.GetPlatformHelper().Platform())
        {
            测试环境激活次数 = 1;
        }

        if (pressCount >= 测试环境激活次数)
        {
            Debug.LogWarning("启动后门");
            pressCount = 0;
            // The panel is parented to "TopView" and moved last so it draws above its siblings.
            backdoor = Instantiate(LobbyResourcesLoader.GameBase.GetGameObject("basegame__test__fab_test_backdoor"), GameObject.Find("TopView").transform);
            backdoor.AddComponent<TestBackdoorController>();
            backdoor.transform.SetAsLastSibling();
        }
    }

    IEnumerator TestButtonTimer()
    {
        yield return new WaitForSecondsRealtime(4);
        Debug.LogWarning("重置计时");
        pressCount = 0;
        StopCoroutine(testTimer);
        testTimer = null;
    }

    void AudioToggleCtrl(bool isOn)
    {
        PlayerPrefs.SetString("audio_playe", isOn.ToString());
        AudioCtrl.GetInstance().SetMusicState(isOn);
    }

    void SetAudioListenerState(bool isOn)
    {
        // Enables or disables each AudioListener on active objects in the loaded scenes.
        AudioListener[] audios = GameObject.FindObjectsOfType<AudioListener>();
        for (int i = 0; i < audios.Length; i++)
        {
            audios[i].enabled = isOn;
        }
    }

    void FaceBookSettingResponse(ReceiveMessage message)
    {
        // On code 100020 the bind request is resent with the locally stored Facebook ID and name.
        if (message.Code == 100020)
        {
            MessageSender.getInstance().FaceBook(FaceBookData.GetLocalFBID(), FaceBookData.GetLocalFBName());
        }
        else if (message.Code == 0)
        {
            // The bind applies only when the reply names this user; otherwise GameManager is
            // destroyed and the start scene is reloaded.
            if (UserData.user.GetUserID() == JsonUtil.GetInt(message.Data, "user_id"))
            {
                UserData.faceBook.SetFaceBookID(FaceBookData.GetLocalFBID());
                UserData.faceBook.SetFaceBookName(FaceBookData.GetLocalFBName());

                long facebook_reward = JsonUtil.GetLong(message.Data, "facebook_reward");

                // A non-zero reward is stored as a string under "facebook_reward", the
                // key-to-amount form that RewardPop reads.
                if (facebook_reward != 0)
                {
                    PlayerPrefs.SetString("facebook_reward", facebook_reward.ToString());
                }
                FaceBookAfter();
            }
            else
            {
                Destroy(GameManager.Instance.gameObject);
                SceneManager.LoadScene("start");
            }
        }
        else
        {
            Debug.LogError("FaceBook消息出错！");
        }
    }
}
