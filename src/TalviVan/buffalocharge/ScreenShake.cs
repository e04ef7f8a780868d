using UnityEngine;

namespace TalviVan.buffalocharge
{
    /// <summary>
    /// Shakes the object it is added to around its place while isshakeCamera is set, and puts it
    /// back when the flag is cleared.
    /// </summary>
    public class ScreenShake : MonoBehaviour
    {
        private const float SHAKE_RANGE = 10f;

        public static bool isshakeCamera = false;

        private Vector3 origin;

        private void Start()
        {
            origin = transform.localPosition;
        }

        private void Update()
        {
            if (isshakeCamera)
            {
                transform.localPosition = origin + new Vector3(Random.Range(-SHAKE_RANGE, SHAKE_RANGE), Random.Range(-SHAKE_RANGE, SHAKE_RANGE), 0f);
            }
            else
            {
                transform.localPosition = origin;
            }
        }
    }
}
