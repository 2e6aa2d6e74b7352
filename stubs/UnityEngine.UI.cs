// Stand-in for Unity's UI and TextMeshPro: the members the scripts use, no drawing.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public UnityEvent onClick = new();
    }

    public class Slider : Component
    {
        public float value;
    }

    public class RawImage : Component { }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text;
    }
}
