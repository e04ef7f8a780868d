using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Tells Facebook when the app comes back to the front, for its ad attribution; the launch itself
/// is reported by FaceBook.Init.
/// </summary>
public class FaceBookAd : MonoBehaviour
{
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus && FB.IsInitialized)
        {
            FB.ActivateApp();
        }
    }
}
