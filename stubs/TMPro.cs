// a stand-in for TextMeshPro: not the package
namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text;
    }
}
