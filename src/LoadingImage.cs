using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TalviVan;

/// <summary>
/// Rotating spinner. Instance points to the spinner opened most recently.
/// </summary>
public class LoadingImage : MonoBehaviour
{


    public static LoadingImage Instance;
    IEnumerator overtime;
    float rotationSpeed = -5;
    bool rotate = true;
    void Awake()
    {
        Instance = this;
        overtime = OverTime();
        // The spinner closes itself after 10 seconds if nothing closes it sooner.
        StartCoroutine(overtime);
    }

    /// <summary>
    /// brief:this is the funcion for open the loading image
    /// </summary>
    public static void Open()
    {
        // Needs the GameBase bundle to be loaded and an object named TopView in the scene.
        GameObject tempObject = Object.Instantiate(LobbyResourcesLoader.GameBase.GetGameObject("basegame__load__fab_loading"), GameObject.Find("TopView").transform, false);
        tempObject.transform.SetAsLastSibling();
        TranformHelper.FindTransformWithName(tempObject.transform, "loading_image").gameObject.AddComponent<LoadingImage>();
    }

    /// <summary>
    /// funcion to open loading image in the given transform.
    /// </summary>
    /// <param name="transform">Transform.</param>
    public static void Open(Transform transform)
    {
        GameObject tempObject = Object.Instantiate(LobbyResourcesLoader.GameBase.GetGameObject("basegame__load__fab_loading"), transform, false);
        tempObject.transform.SetAsLastSibling();
        TranformHelper.FindTransformWithName(tempObject.transform, "loading_image").gameObject.AddComponent<LoadingImage>();
    }

    /// <summary>
    /// brief :this function is to close the loading image
    /// </summary>
    public void Close()
    {
        if (Instance != null)
        {
            // Destroys the whole prefab instance, not just the image holding this component.
            Destroy(this.transform.parent.gameObject);
        }
    }

    void Update()
    {
        if (rotate)
        {
            // Turns 5 degrees per frame, so the speed depends on the frame rate.
            this.transform.Rotate(0, 0, rotationSpeed);
        }
    }

    private IEnumerator OverTime()
    {
        yield return new WaitForSeconds(10);
        Close();
    }

    /// <summary>
    /// brief :this funcion is to stop rotation of the loading image
    /// </summary>
    public void StopRotate()
    {
        // Hides the image and cancels the 10-second auto close. The prefab stays until Close is
        // called.
        rotate = false;
        this.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        this.StopCoroutine(overtime);
    }
}
