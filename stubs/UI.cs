// A stand-in for the game engine's UI, text and scene modules, not the engine: only the members the
// game's scripts call, and Button.onClick for a host to click with. Left out: drawing, layout,
// events, and loading scenes by name or in the background.
using System;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier;
    }

    public class Button : Behaviour
    {
        public ColorBlock colors;
        public Action onClick;
    }

    public class Slider : Behaviour { public float value; }
    public class Image : Behaviour { public Color color = new Color(1, 1, 1, 1); }
    public class Text : Behaviour { public string text; }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour { public string text; }
}

namespace UnityEngine.SceneManagement
{
    // The scene loads at the end of the frame (see Host.Frame).
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.Next = sceneBuildIndex;
    }
}
