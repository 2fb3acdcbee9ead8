// Stand-in for MRTK (Microsoft.MixedReality.Toolkit), which only runs inside Unity: the button
// members the project calls. The host raises the events and sets HasFocus and IsTouching.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Microsoft.MixedReality.Toolkit.UI
{
    public class Interactable : MonoBehaviour
    {
        public UnityEvent OnClick = new UnityEvent();
        public List<InteractableEvent> InteractableEvents = new List<InteractableEvent>();
        public bool HasFocus { get; set; }
    }

    public class InteractableEvent
    {
        public ReceiverBase Receiver { get; set; }
    }

    public abstract class ReceiverBase
    {
    }

    public class InteractableOnFocusReceiver : ReceiverBase
    {
        public UnityEvent OnFocusOn = new UnityEvent();
        public UnityEvent OnFocusOff = new UnityEvent();
    }

    public class InteractableOnPressReceiver : ReceiverBase
    {
        public UnityEvent OnPress = new UnityEvent();
        public UnityEvent OnRelease = new UnityEvent();
    }

    public class PressableButtonHoloLens2 : MonoBehaviour
    {
        public UnityEvent ButtonPressed = new UnityEvent();
        public UnityEvent ButtonReleased = new UnityEvent();
        public bool IsTouching { get; set; }
    }
}

namespace Microsoft.MixedReality.Toolkit.Experimental.UI
{
    // Nothing of this namespace is used; a type must stand in it for its using directive to compile.
    internal class Placeholder
    {
    }
}
