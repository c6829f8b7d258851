// A stand-in for Unity's UnityEngine.UI components, written for the scripts in src/: only the
// members they call. Not Unity.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
