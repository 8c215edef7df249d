/*
 * Small helpers on engine types: texts by TextID, sprites by name, showing and hiding a component's
 * object, and colours on a 0-255 scale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HOF
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// 设置语言表中的文字
        /// </summary>
        public static void SetText(this Text text, TextID id)
        {
            text.text = LanguageManager.GetText(((int)id).ToString());
        }

        /// <summary>
        /// null 或空字符串
        /// </summary>
        public static bool IsNull(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// 设置 textures 中的图片
        /// </summary>
        public static void SetSprite(this Image image, string name)
        {
            image.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, name);
        }

        public static void SetActive(this Component component, bool active)
        {
            component.gameObject.SetActive(active);
        }

        /// <summary>
        /// 颜色，0-255
        /// </summary>
        public static void SetColor(this Image image, int r, int g, int b, int a)
        {
            image.color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        /// <summary>
        /// 透明度，0-255
        /// </summary>
        public static void SetAlpha255(this Image image, int a)
        {
            Color c = image.color;
            image.color = new Color(c.r, c.g, c.b, a / 255f);
        }
    }
}
