// Stand-in for Unity's UI package: a coloured graphic and an image with a fill amount.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }
}
