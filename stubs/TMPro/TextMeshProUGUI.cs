// Stand-in for TextMesh Pro (TMPro): the text component, a plain UI Text here.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Text
    {
    }
}
