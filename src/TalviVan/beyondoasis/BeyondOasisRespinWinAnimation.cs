/*
 * Fades a win frame and its light_hole image in, holds them, and fades them out over half a
 * second, then destroys its own object. Start finds the two images and sets isStart, and Update
 * advances one elapsed-time counter that drives all three phases.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan.beyondoasis
{
    public class BeyondOasisRespinWinAnimation : MonoBehaviour
    {
        Image frame;
        Image light_hole;
        bool isStart;
        /// <summary>
        /// These are the phase boundaries in seconds: fade in until time_1, hold until time_2, fade
        /// out after that, and destroy once past time_3.
        /// </summary>
        float time_1 = 0.13333334f;
        float time_2 = 0.23333333f;
        float time_3 = 0.5f;
        float time_step_1;

        // Use this for initialization
        void Start()
        {
            // The children named frame and light_hole must exist and carry Image components, or
            // the animation cannot start.
            frame = TranformHelper.FindTransformWithName(transform, "frame").GetComponent<Image>();
            light_hole = TranformHelper.FindTransformWithName(transform, "light_hole").GetComponent<Image>();
            isStart = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (isStart)
            {
                time_step_1 += Time.deltaTime;
                if (time_step_1 <= time_1)
                {
                    // Alpha follows 0.2 + 7.5 × t, so it reaches 1.2 at time_1. Between time_1 and
                    // time_2 nothing is written, which holds that value.
                    frame.color = new Color(frame.color.r, frame.color.g, frame.color.b, time_step_1 * 7.5f + 0.2f);
                    light_hole.color = new Color(light_hole.color.r, light_hole.color.g, light_hole.color.b, time_step_1 * 7.5f + 0.2f);
                }
                else
                {
                    if (time_step_1 > time_3)
                    {
                        Destroy(gameObject);
                    }
                    if (time_step_1 >= time_2)
                    {
                        // Alpha follows 2 − 4.5 × t: about 0.95 at time_2 and 0 at about 0.444
                        // seconds, before the destroy at 0.5 seconds.
                        frame.color = new Color(frame.color.r, frame.color.g, frame.color.b, 2f - time_step_1 * 4.5f);
                        light_hole.color = new Color(light_hole.color.r, light_hole.color.g, light_hole.color.b, 2f - time_step_1 * 4.5f);
                    }
                }
            }
        }
    }
}
