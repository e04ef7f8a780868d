/*
 * Holds one paytable button's look from JSON: sprite paths for its normal, pressed and disabled
 * states plus a position offset. ResetButton applies these to a Button.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace TalviVan
{
    public class PayTableConfig
    {
        public string normal_path;
        public string press_path;
        public string disable_path;
        public float OffsetX;
        public float OffsetY;

        /// <summary>
        /// Missing keys fall back to empty paths and zero offsets, which ResetButton treats as
        /// leaving the button unchanged.
        /// </summary>
        public PayTableConfig(JsonData data)
        {
            normal_path = JsonUtil.GetString(data, "normal_path", string.Empty);
            press_path = JsonUtil.GetString(data, "press_path", string.Empty);
            disable_path = JsonUtil.GetString(data, "disable_path", string.Empty);
            OffsetX = JsonUtil.GetFloat(data, "OffsetX", 0);
            OffsetY = JsonUtil.GetFloat(data, "OffsetY", 0);
        }

        /// <summary>
        /// The offset is added to the current local position, so each call moves the button again.
        /// </summary>
        public void ResetButton(Button button)
        {
            // 设置按钮图片
            if (normal_path.Length > 1)
            {
                // Only paths of two or more characters are applied, so the empty default keeps the
                // current sprite. Setting the normal sprite also resizes the button to that
                // sprite's native size.
                var image = button.gameObject.GetComponent<Image>();
                image.sprite = SlotsResourcesLoader.GetSprite(normal_path);
                image.SetNativeSize();
            }

            // spriteState is a struct copy, so it is edited locally and written back below.
            // Without the write-back, the pressed and disabled sprites would not change.
            var spriteState = button.spriteState;

            if (press_path.Length > 1)
            {
                spriteState.pressedSprite = SlotsResourcesLoader.GetSprite(press_path);
            }

            if (disable_path.Length > 1)
            {
                spriteState.disabledSprite = SlotsResourcesLoader.GetSprite(disable_path);
            }
            button.spriteState = spriteState;
            // 位移
            button.transform.localPosition = new Vector3(button.transform.localPosition.x + OffsetX, button.transform.localPosition.y + OffsetY, button.transform.localPosition.z);
        }
    }
}
