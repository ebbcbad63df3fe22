// Stand-in for the image effects of Unity's Standard Assets: they only hold whether they are
// enabled; the drawing is the renderer's and is not rebuilt.
namespace UnityEngine
{
    public class SepiaToneEffect : MonoBehaviour
    {
    }

    public class NoiseEffect : MonoBehaviour
    {
    }
}
