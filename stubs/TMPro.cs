// Stand-in for TextMeshPro (TMPro): a text that holds its string; nothing is rendered.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
    }
}
