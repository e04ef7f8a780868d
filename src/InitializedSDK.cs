using UnityEngine;

// <summary>
// 初始化SDK，FBInit
// 
// </summary>

using PritaTra;

public class InitializedSDK : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Runs in Awake so the Facebook SDK is set up before any Start.
        FaceBook.Init();
    }
}
