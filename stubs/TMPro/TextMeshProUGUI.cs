// Stand-in for TextMesh Pro's UI text: a graphic that holds its text.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
    }
}
