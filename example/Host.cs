using System;
using System.Globalization;
using System.Linq;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using VallezaFramework;

/// <summary>
/// The engine's and the headset's part: builds the scene, lets the start run, steps frames and turns
/// typed gestures into what MRTK raises on the object of that name in the view that is shown.
/// </summary>
public class Host
{
    public const float Frame = 0.01f;

    public readonly GameObject Root;

    public Host()
    {
        Engine.Reset();
        Root = Scene.Build();
        Engine.Log.Clear();
        Engine.Step(Frame);
    }

    /// <summary>The window that is shown, if any.</summary>
    public BaseWindow View => Root.GetComponentsInChildren<BaseWindow>(false).FirstOrDefault(window => !(window is ChildBaseWindow));

    /// <summary>Any object of the scene by name, hidden ones included.</summary>
    public GameObject Find(string name) => Root.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name)?.gameObject;

    /// <summary>Acts on one gesture line; returns what is said of a line that can't be acted on.</summary>
    public string Gesture(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
        {
            for (var frames = Math.Round(seconds / Frame); frames > 0; frames--)
            {
                Engine.Step(Frame);
            }
            return null;
        }
        var verbs = new[] { "focus", "unfocus", "press", "release", "touch", "untouch", "click" };
        if (words.Length < 2 || !verbs.Contains(words[0]))
        {
            return "unknown gesture: " + line;
        }
        var nth = words.Length > 2 && int.TryParse(words[2], out var n) ? n : 1;
        var target = View?.GetComponentsInChildren<Transform>(false).Where(t => t.name == words[1]).Skip(nth - 1).FirstOrDefault();
        if (target == null)
        {
            return words[1] + " is not shown";
        }
        var interactable = target.GetComponent<Interactable>();
        var button = target.GetComponent<PressableButtonHoloLens2>();
        switch (words[0])
        {
            case "focus" when interactable != null:
                interactable.HasFocus = true;
                ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOn.Invoke();
                break;
            case "unfocus" when interactable != null:
                interactable.HasFocus = false;
                ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOff.Invoke();
                break;
            case "press" when interactable != null:
                ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnPress.Invoke();
                break;
            case "release" when interactable != null:
                ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnRelease.Invoke();
                break;
            case "click" when interactable != null:
                interactable.OnClick.Invoke();
                break;
            case "touch" when button != null:
                button.IsTouching = true;
                button.ButtonPressed.Invoke();
                break;
            // The button springs back while the finger still touches it, then the finger lifts.
            case "untouch" when button != null:
                button.ButtonReleased.Invoke();
                button.IsTouching = false;
                break;
            default:
                return words[1] + " does not take " + words[0];
        }
        return null;
    }
}
