/*
 * Adding and removing both go through Hook, with only the operation differing, so removal touches
 * the same six events with the same handlers that adding did. The pressed and release handlers
 * each go on two events, so they are reached from the Interactable's press receiver and from the
 * pressable button.
 */
using System;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine.Events;

namespace VallezaFramework
{
    /// <summary>
    /// Wires a button's focus on and off (InteractableEvents[0]), press and release
    /// (InteractableEvents[1]) and its pressable button's ButtonPressed and ButtonReleased, and
    /// removes the same.
    /// </summary>
    public static class MRTKButtonListener
    {
        public static void AddListener(Interactable interactable, PressableButtonHoloLens2 pressableButton, UnityAction enter, UnityAction exit, UnityAction pressed, UnityAction release)
        {
            Hook(interactable, pressableButton, enter, exit, pressed, release, (unityEvent, call) => unityEvent.AddListener(call));
        }

        public static void RemoveListener(Interactable interactable, PressableButtonHoloLens2 pressableButton, UnityAction enter, UnityAction exit, UnityAction pressed, UnityAction release)
        {
            Hook(interactable, pressableButton, enter, exit, pressed, release, (unityEvent, call) => unityEvent.RemoveListener(call));
        }

        private static void Hook(Interactable interactable, PressableButtonHoloLens2 pressableButton, UnityAction enter, UnityAction exit, UnityAction pressed, UnityAction release, Action<UnityEvent, UnityAction> hook)
        {
            // Casts by position: the Interactable must hold a focus receiver first and a press
            // receiver second, or these casts throw InvalidCastException.
            var focusReceiver = (InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver;
            var pressReceiver = (InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver;
            hook(focusReceiver.OnFocusOn, enter);
            hook(focusReceiver.OnFocusOff, exit);
            hook(pressReceiver.OnPress, pressed);
            hook(pressReceiver.OnRelease, release);
            hook(pressableButton.ButtonPressed, pressed);
            hook(pressableButton.ButtonReleased, release);
        }
    }
}
