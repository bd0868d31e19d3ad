// Stand-in for MRTK's UI input (Microsoft.MixedReality.Toolkit.UI): an Interactable with a focus receiver
// at [0] and a press receiver at [1], and the HoloLens 2 pressable button. The console host drives
// them in place of gaze, air tap and finger.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Microsoft.MixedReality.Toolkit.UI
{
    /// <summary>Holds the events of both receivers; the scripts reach them through Receiver.</summary>
    public class ReceiverBase
    {
        public UnityEvent OnFocusOn = new UnityEvent();
        public UnityEvent OnFocusOff = new UnityEvent();
        public UnityEvent OnPress = new UnityEvent();
        public UnityEvent OnRelease = new UnityEvent();
    }

    public class InteractableEvent
    {
        public ReceiverBase Receiver;
    }

    public class Interactable : MonoBehaviour
    {
        public bool HasFocus { get; private set; }
        public UnityEvent OnClick = new UnityEvent();

        public List<InteractableEvent> InteractableEvents = new List<InteractableEvent>
        {
            new InteractableEvent { Receiver = new ReceiverBase() },
            new InteractableEvent { Receiver = new ReceiverBase() }
        };

        /// <summary>Gaze on or off.</summary>
        public void SetFocus(bool focus)
        {
            HasFocus = focus;
            (focus ? InteractableEvents[0].Receiver.OnFocusOn : InteractableEvents[0].Receiver.OnFocusOff).Invoke();
        }

        /// <summary>Air tap down or up; letting go while focused is a click.</summary>
        public void SetPress(bool press)
        {
            (press ? InteractableEvents[1].Receiver.OnPress : InteractableEvents[1].Receiver.OnRelease).Invoke();
            if (!press && HasFocus) OnClick.Invoke();
        }
    }

    public class PressableButtonHoloLens2 : MonoBehaviour
    {
        public UnityEvent ButtonPressed = new UnityEvent();
        public UnityEvent ButtonReleased = new UnityEvent();
        public bool IsTouching { get; private set; }

        /// <summary>A finger pushes the button in and lifts off it.</summary>
        public void Push()
        {
            IsTouching = true;
            ButtonPressed.Invoke();
            ButtonReleased.Invoke();
            IsTouching = false;
        }
    }
}
