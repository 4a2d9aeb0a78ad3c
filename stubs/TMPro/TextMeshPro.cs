// Stand-in for the TextMeshPro library: a text component and a font asset type.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class TMP_FontAsset : ScriptableObject { }
}
