// Stand-in for the Unity engine: UnityEngine.UI (Image) and the UnityEngine.Events namespace.
namespace UnityEngine.Events { }

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }
}
