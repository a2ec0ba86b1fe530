// Stand-in for TextMesh Pro's UI text: the text as a value, nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = string.Empty;
    }
}
