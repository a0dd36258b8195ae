// Stand-in for Unity UI (UnityEngine.UI), Unity's scene manager (UnityEngine.SceneManagement) and
// TextMeshPro (TMPro), as far as the game's scripts call them. They keep their values and draw
// nothing. No part of the game.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        float min, max = 1, current;

        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Math.Clamp(value, min, Math.Max(min, max)); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens at the start of the next frame.
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text { get; set; } = "";
    }
}
