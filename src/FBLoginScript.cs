using EvleRio;
using EvviRex;
using LitJson;
using TalviVan;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a Facebook button: logs in, keeps the user's id and name, and asks the server to bind them
/// with facebook_bind; the scene's facebook_bind listener takes the reply.
/// </summary>
public class FBLoginScript : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        BaseSoundPlayer.Instance.PlayButtonClick();
        LoadingImage.Open(transform.root);
        FaceBook.FBLogin(OnLoginSucceed, OnLoginFailed);
    }

    private void OnLoginSucceed(string userId)
    {
        FaceBook.GetUserInfo(OnUserInfo);
    }

    private void OnUserInfo(string info)
    {
        JsonData data = JsonMapper.ToObject(info);
        FaceBookData user = new FaceBookData(JsonUtil.GetString(data, "id"), JsonUtil.GetString(data, "name"));
        user.Save();
        MessageSender.getInstance().FaceBook(user.GetID(), user.GetName());
    }

    private void OnLoginFailed(bool isCancel, string errorInfo)
    {
        Debug.Log("FaceBook login failed, cancelled: " + isCancel + ", " + errorInfo);
        LoadingImage.Instance.Close();
    }
}
