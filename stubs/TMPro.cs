// Stand-in for TextMeshPro (TMPro): a text widget that keeps its text. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; }
    }
}
