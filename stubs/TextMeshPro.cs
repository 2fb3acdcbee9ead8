// Stand-in for TextMeshPro (TMPro), which only runs inside Unity: a label whose text set is reported.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        string content;

        public string text
        {
            get => content;
            set
            {
                content = value;
                Engine.Report($"{name} says \"{value}\"");
            }
        }
    }
}
