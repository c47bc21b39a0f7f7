// Stand-in for Unity's UI package (UnityEngine.UI): the controls the game's scripts fill and read.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
    }

    public class Toggle : Behaviour
    {
        public bool isOn = true;
    }

    public class Slider : Behaviour
    {
        private float sliderValue;

        // Kept within 0 to 1, the slider's range.
        public float value
        {
            get { return sliderValue; }
            set { sliderValue = Mathf.Clamp(value, 0, 1); }
        }
    }
}
