// Stand-in for the Unity UI (UnityEngine.UI and the canvas types of UnityEngine): components that
// hold what the scripts set. Nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    // Any Graphic brings a RectTransform.
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Mask : Behaviour { }

    public class HorizontalLayoutGroup : Behaviour
    {
        public float spacing;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
