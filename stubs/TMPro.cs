// Stand-in for TextMeshPro's UI text component (a Unity package, not here): it holds the text only.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
