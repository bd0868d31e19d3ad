/*
 * A window for the split view of the device, with only a return button that goes back to
 * PracticeMode. Init raises five tooltip labels, wires the return button, then resets the split
 * component and sets it to step 0. On hide, the labels go back to their lower positions, the
 * listeners are removed, and the split component is stopped and reset. SetTx2Enable toggles the
 * "tx2" entity.
 */
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class DeviceSplit : BaseWindow
{
    private GameObject _return;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    private Image _returnSelect;
    private Image _returnNoSelect;

    public override void Init()
    {
        // The labels are raised before the split component is reset and started.
        SplitEnter();

        _returnInteractable.InteractableEvents[0].Receiver.OnFocusOn.AddListener(OnReturnEnter);
        _returnInteractable.InteractableEvents[0].Receiver.OnFocusOff.AddListener(OnReturnExit);

        _returnInteractable.InteractableEvents[1].Receiver.OnPress.AddListener(OnReturnPressed);
        _returnInteractable.InteractableEvents[1].Receiver.OnRelease.AddListener(OnReturnRelease);
        
        _returnPressableButtonHoloLens2.ButtonPressed.AddListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.AddListener(OnReturnRelease);
        // DeviceSplitInit runs before SetDeviceSplit(0), so the split starts at index 0 from a
        // reset state.
        ListenerFrameComponent.Instance.deviceSplitSceneComponent.DeviceSplitInit();
        ListenerFrameComponent.Instance.deviceSplitSceneComponent.SetDeviceSplit(0);
    }

    protected override void InitView()
    {

        BindUi(ref _return, "Return");
        BindUi(ref _returnInteractable, "Return");
        BindUi(ref _returnPressableButtonHoloLens2, "Return");
        BindUi(ref _returnSelect, "ReturnSelect");
        BindUi(ref _returnNoSelect, "ReturnNoSelect");
	}

    protected override void InitListener()
    {
        
    }
    
    private void OnReturnEnter()
    {
        DisPlayObj(true, _returnSelect);
        DisPlayObj(false, _returnNoSelect);
    }

    private void OnReturnExit()
    {
        DisPlayObj(false, _returnSelect);
        DisPlayObj(true, _returnNoSelect);
    }

    private void OnReturnPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnReturnRelease()
    {
        // A release counts only while the button has focus or is still touched, so releasing after
        // moving away does nothing.
        if (!_returnInteractable.HasFocus && !_returnPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The release sound starts, then 245 ms pass before the window is swapped.
        await UniTask.Delay(System.TimeSpan.FromMilliseconds(245));
        HideThisView();
        ShowView(typeof(PracticeMode));
    }


    /// <summary>
    /// This method has no callers in this class; it is only marked with the attribute.
    /// </summary>
    [AddListenerEventAttribute]
    private void SetTx2Enable(bool setactive)
    {
        DisplayEntity(setactive, "tx2");
    }

    private void OnReturnClick()
    {
    }

    /// <summary>
    /// For each tooltip, the grandchild reached by GetChild(0).GetChild(1) is moved, which requires
    /// those child indexes to exist. Only y changes; x and z match SplitExit. For example,
    /// DEToolTip goes from y 0.1205738 to 0.56.
    /// </summary>
    private void SplitEnter()
    {
        GetEntity<Transform>("cqt_loutToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(
        3.159023e-05f, 0.28f, -0.002719105f);
        GetEntity<Transform>("DEToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(
            3.159023e-05f, 0.56f, -0.002719105f);
        GetEntity<Transform>("RKToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(
            3.159023e-05f, 0.33f, -0.002719105f);
        GetEntity<Transform>("BWCToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(
            3.159023e-05f, 0.29f, -0.002719105f);
        GetEntity<Transform>("cqt_dicgToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(
            3.159023e-05f, 0.15f, -0.002719105f);
    }
    
    /// <summary>
    /// Undoes SplitEnter. Four labels return to y 0.1205738 and RKToolTip returns to y 0.1305738.
    /// </summary>
    private void SplitExit()
    {
        GetEntity<Transform>("cqt_loutToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(
            3.159023e-05f, 0.1205738f, -0.002719105f);
        GetEntity<Transform>("DEToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(
            3.159023e-05f, 0.1205738f, -0.002719105f);
        GetEntity<Transform>("RKToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(
            3.159023e-05f, 0.1305738f, -0.002719105f);
        GetEntity<Transform>("BWCToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(
            3.159023e-05f, 0.1205738f, -0.002719105f);
        GetEntity<Transform>("cqt_dicgToolTip").GetChild(0).GetChild(1).localPosition = new Vector3(
            3.159023e-05f, 0.1205738f, -0.002719105f);
    }
    public override void OnViewHide()
    {
        // The labels are restored first, so they do not stay raised after this window closes.
        SplitExit();
        base.OnViewHide();
        _returnInteractable.InteractableEvents[0].Receiver.OnFocusOn.RemoveListener(OnReturnEnter);
        _returnInteractable.InteractableEvents[0].Receiver.OnFocusOff.RemoveListener(OnReturnExit);

        _returnInteractable.InteractableEvents[1].Receiver.OnPress.RemoveListener(OnReturnPressed);
        _returnInteractable.InteractableEvents[1].Receiver.OnRelease.RemoveListener(OnReturnRelease);
        
        _returnPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnReturnRelease);
        
        // Stopping and then resetting leaves the split component clean. Init also calls
        // DeviceSplitInit when the window opens again.
        ListenerFrameComponent.Instance.deviceSplitSceneComponent.StopDeviceSplit();
        ListenerFrameComponent.Instance.deviceSplitSceneComponent.DeviceSplitInit();
    }
}
