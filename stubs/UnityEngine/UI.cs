// Stand-in for UnityEngine.UI and UnityEngine.Serialization (not Unity): the UI components keep
// what the game set on them; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAs : System.Attribute
    {
        public FormerlySerializedAs(string oldName) { }
    }
}
