using UnityEngine;

namespace VallezaFramework
{
    // Stands for the editor's code generator's output for a child window; it does no work at run time.
    public class ChildBaseWindowGenerateScripts : MonoBehaviour
    {
    }
}
