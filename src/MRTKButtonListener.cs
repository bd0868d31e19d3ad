/*
 * Adds or removes the same four handlers on one button. enter and exit go on the focus receiver at
 * InteractableEvents[0]. pressed and release go on both the press receiver at
 * InteractableEvents[1] and the pressable button, so both an air tap and a finger push reach them.
 * Removal must pass delegates equal to those that were added, with the same target and method.
 */
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine.Events;

/// <summary>
/// Wires a button's focus and press receivers and its HoloLens 2 pressable button, as DeviceRun does
/// by hand; RemoveListener takes the same arguments.
/// </summary>
public static class MRTKButtonListener
{
    public static void AddListener(Interactable interactable, PressableButtonHoloLens2 pressableButton,
        UnityAction enter, UnityAction exit, UnityAction pressed, UnityAction release)
    {
        interactable.InteractableEvents[0].Receiver.OnFocusOn.AddListener(enter);
        interactable.InteractableEvents[0].Receiver.OnFocusOff.AddListener(exit);
        interactable.InteractableEvents[1].Receiver.OnPress.AddListener(pressed);
        interactable.InteractableEvents[1].Receiver.OnRelease.AddListener(release);
        // So pressed and release each run once for every air tap and once for every finger push.
        pressableButton.ButtonPressed.AddListener(pressed);
        pressableButton.ButtonReleased.AddListener(release);
    }

    public static void RemoveListener(Interactable interactable, PressableButtonHoloLens2 pressableButton,
        UnityAction enter, UnityAction exit, UnityAction pressed, UnityAction release)
    {
        interactable.InteractableEvents[0].Receiver.OnFocusOn.RemoveListener(enter);
        interactable.InteractableEvents[0].Receiver.OnFocusOff.RemoveListener(exit);
        interactable.InteractableEvents[1].Receiver.OnPress.RemoveListener(pressed);
        interactable.InteractableEvents[1].Receiver.OnRelease.RemoveListener(release);
        pressableButton.ButtonPressed.RemoveListener(pressed);
        pressableButton.ButtonReleased.RemoveListener(release);
    }
}
