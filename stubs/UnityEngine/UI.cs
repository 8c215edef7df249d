// Plain stand-in for Unity's engine (no rendering): the UI components of UnityEngine.UI, whose
// state is only kept (and shown by Engine.Dump), and an empty UnityEngine.SceneManagement.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>sizeDelta = the sprite's size.</summary>
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.textureRect.width, sprite.textureRect.height);
        }
    }

    public class Scrollbar : Component
    {
        public float size = 0.2f;
    }

    public class InputField : Component
    {
        // A property, as in Unity, so that the Player can type into it (InputField.set_text).
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager { }
}
