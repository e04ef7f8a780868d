/*
 * Declares an empty MonoBehaviour component with no fields or behavior.
 */
using UnityEngine;
using LitJson;
using TalviVan;
using UnityEngine.UI;

namespace TalviVan
{
    public class ThemeUtility : MonoBehaviour
    {
    }
}
