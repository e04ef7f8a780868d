/*
 * Holds a loading screen's progress Image and optional percentage Text, and sets them to zero fill
 * and "0%" when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameProcess : MonoBehaviour
{
    /// <summary>
    /// 进展条
    /// </summary>
    public Image process_Bar;
    /// <summary>
    /// 进展文字
    /// </summary>
    public Text process_Text;

    void Start ()
    {
        process_Bar.fillAmount = 0;
        if (process_Text != null)
        {
            process_Text.text = "0%";
        }
    }
    void Update ()
    {

    }
}
