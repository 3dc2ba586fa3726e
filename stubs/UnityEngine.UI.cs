// Stand-in for Unity's UI and scene packages (UnityEngine.UI, UnityEngine.SceneManagement), not rebuilt:
// the parts of the UI that the scripts read and set.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    // The value stays within 0..maxValue.
    public class Slider : Behaviour
    {
        float current;
        float max = 1;

        public float value
        {
            get => current;
            set => current = Math.Clamp(value, 0, max);
        }

        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                this.value = current;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts only name this namespace.
    public static class SceneManager
    {
    }
}
