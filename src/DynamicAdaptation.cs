/*
 * Converts the current screen size into scale factors relative to a 1280×720 design size and
 * applies them to transforms. The per-axis factors come from the screen aspect ratio with a fixed
 * correction for each ratio band, while GetScalePercentage uses the raw width and height ratios.
 * The vector helpers read a transform's local position or scale and return a new vector with z set
 * to 0. SetLocalPosition writes back through RectTransform anchors relative to the parent, and
 * SetPosition writes a world position scaled by the root canvas size.
 */
using UnityEngine;

public class DynamicAdaptation 
{
    /// <summary>
    /// 1280/720 equals 1920/1080, so the design size has the same 16:9 ratio that the per-axis
    /// methods use as their reference.
    /// </summary>
    public const float BASE_WIDTH = 1280;
    public const float BASE_HEIGHT = 720;

    public static float GetScalePercentage()
    {
        float ratioW = (float)Screen.width / BASE_WIDTH;
        float ratioH = (float)Screen.height / BASE_HEIGHT;

        // Taking the smaller ratio makes content fit on both axes; at 2560×1080 the ratios are 2.0
        // and 1.5, so the result is 1.5.
        return ratioW < ratioH ? ratioW : ratioH;
    }

    public static float GetScalePercentageY(Transform transform)
    {
        float defaultRato = 1920f / 1080f;

        float realRato = (float)Screen.width / (float)Screen.height;

        float screenX = BASE_WIDTH / realRato;
        // target works out to 16:9 divided by the screen ratio: 1.0 at 16:9, about 0.889 at 2:1
        // and about 1.333 at 4:3.
        float target = screenX / BASE_HEIGHT;

        // Ratios within 0.01 of 16:9 return exactly 1, and each later band multiplies target by
        // its own correction; for example, 16:10 (1.6) gives 1.111×0.98≈1.089. Ratios of 5 or more
        // and portrait ratios below 1 both reach the last branch.
        if (Mathf.Abs(defaultRato - realRato) < 0.01f)
        {
            return 1;
        }
        else if (realRato > defaultRato && realRato < 5)
        {
            return target;
        }
        else if (realRato >= 3f / 2f && realRato < defaultRato)
        {
            return target * 0.98f;
        }
        else if (realRato >= 1.3f && realRato < 3f / 2f)
        {
            return target ;
        }
        else if (realRato >= 1f && realRato < 1.3f)
        {
            return target * 0.93f;
        }
        else
        {
            return target * 0.93f;
        }
    }

    public static float GetScalePercentageX(Transform transform)
    {
        float defaultRato = 1920f / 1080f;

        float realRato = (float)Screen.width / (float)Screen.height;

        float screenX = BASE_WIDTH / realRato;
        float target = screenX / BASE_HEIGHT;

        // Uses the same bands as the vertical factor with separate corrections: at 4:3 this gives
        // 1.333×0.85≈1.133 against 1.333 vertically. Below 1 or from 5 up, target is raised by 1.1
        // rather than lowered.
        if (Mathf.Abs(defaultRato - realRato) < 0.01f)
        {
            return 1;
        }
        else if (realRato > defaultRato && realRato < 5)
        {
            return target;
        }
        else if (realRato >= 3f / 2f && realRato < defaultRato)
        {
            return target * 0.95f;
        }
        else if (realRato >= 1.3f && realRato < 3f / 2f)
        {
            return target * 0.85f;
        }
        else if (realRato >= 1f && realRato < 1.3f)
        {
            return target * 0.82f;
        }
        else
        {
            return target * 1.1f;
        }
    }

    public static float GetScalePercentageFor1280(Transform transform)
    {
        // Multiplies the vertical factor by 1920/1280, which is 1.5.
        return GetScalePercentageY(transform) * 1920 / BASE_WIDTH;
    }

    public static float GetPositionPercentage(Transform transform)
    {
        return GetScalePercentageY(transform);
    }

    public static Vector3 GetPositionVector3(Transform transform)
    {
        float scale = GetPositionPercentage(transform);
        // Both axes of the position are scaled by the vertical factor, so x and y move in
        // proportion; z is dropped to 0.
        return new Vector3(transform.localPosition.x * scale, transform.localPosition.y * scale, 0);
    }

    public static Vector3 GetScaleVector3(Transform transform)
    {
        float scaleY = GetScalePercentageY(transform);
        float scaleX = GetScalePercentageX(transform);
        return new Vector3(transform.localScale.x * scaleX, transform.localScale.y * scaleY, 0);
    }

    public static Vector3 GetScaleVector3FullScreen( Transform transform)
    {
        float ratioScreen = (float)Screen.width / Screen.height;

        float curWidth = BASE_WIDTH / ratioScreen;

        float scaleY = curWidth / BASE_HEIGHT;

        // Only y is scaled, by the uncorrected aspect factor (1.333 at 4:3), and x keeps its
        // current value.
        return new Vector3(transform.localScale.x, transform.localScale.y * scaleY,0);
    }

    public static Vector3 GetScaleUniform(Transform transform) {

        var scaleX = GetScalePercentageX(transform);
        var scaleY = GetScalePercentageY(transform);
        // Using the smaller factor keeps the shape's proportions; at 4:3 the X factor of 1.133 is
        // chosen over the Y factor of 1.333.
        float scale = Mathf.Min(scaleX, scaleY);
        return new Vector3(transform.localScale.x * scale, transform.localScale.y * scale, 0);
    }

    public static Vector3 GetScaleVector3For1280(Transform transform)
    {
        float scale = GetScalePercentageFor1280(transform);
        return new Vector3(transform.localScale.x * scale, transform.localScale.y * scale, 0);
    }

    public static void SetLocalPosition(Transform transform, Vector3 position)
    {
        Rect rectTransform = transform.parent.GetComponent<RectTransform>().rect;

        // Turns an offset from the parent's center into a normalized anchor: with a parent width
        // of 1000 and x of 250, the anchor x is 0.75. Both the parent and this object need a
        // RectTransform, and a zero-sized parent rect gives a non-finite anchor.
        float x = position.x / rectTransform.width + 0.5f;
        float y = position.y / rectTransform.height + 0.5f;

        // Setting min and max to the same point and zeroing anchoredPosition puts the object
        // exactly on that point, so it keeps the same relative spot when the parent resizes.
        transform.GetComponent<RectTransform>().anchorMax = new Vector2(x, y);
        transform.GetComponent<RectTransform>().anchorMin = new Vector2(x, y);
        transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,0f);
    }

    public static Vector3 GetPostion(Transform transform,Vector3 position)
    {
        Rect rectRoot = transform.root.GetComponent<RectTransform>().rect;

        // A root rect of 1920×1080 gives factors of 1.5 and 1.5, so (100, 50) becomes (150, 75)
        // with z at 0.
        float percentageWidth = rectRoot.width / DynamicAdaptation.BASE_WIDTH;
        float percentageHeight = rectRoot.height / DynamicAdaptation.BASE_HEIGHT;

        return new Vector3(position.x * percentageWidth, position.y * percentageHeight);
    }

    public static void SetPosition(Transform transform,Vector3 position)
    {
        // The scaled result is applied as a world position, not a local one.
        transform.position = GetPostion(transform, position);
    }

}
