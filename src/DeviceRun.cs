/*
 * A menu window with three buttons (normal run, structure and return), each of which opens another
 * window. Every button follows the same pattern. Focus swaps a pair of select and no-select
 * images. Press plays the press sound. Release plays the release sound, waits 245 ms, hides this
 * window and shows the target window. Init relies on fields that InitView binds by name.
 * OnViewHide removes exactly the listeners that Init adds, so showing the window again does not
 * stack duplicate handlers.
 */
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class DeviceRun : BaseWindow
{
    /// <summary>
    /// Each button has five references bound by name: its GameObject, Interactable, pressable
    /// button, and the two images that show whether it has focus.
    /// </summary>
    private GameObject _normalRun;
    private Interactable _normalRunInteractable;
    private PressableButtonHoloLens2 _normalRunPressableButtonHoloLens2;
    private Image _normalRunSelect;
    private Image _normalRunNoSelect;
    
    private GameObject _structure;
    private Interactable _structureInteractable;
    private PressableButtonHoloLens2 _structurePressableButtonHoloLens2;
    private Image _structureSelect;
    private Image _structureNoSelect;

    private GameObject _return;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    private Image _returnSelect;
    private Image _returnNoSelect;

    public override void Init()
    {
        // InteractableEvents[0] is used for focus and [1] for press and release, so these indexes
        // depend on the order of events set on the Interactable in the scene.
        _normalRunInteractable.InteractableEvents[0].Receiver.OnFocusOn.AddListener(OnNormalRunEnter);
        _normalRunInteractable.InteractableEvents[0].Receiver.OnFocusOff.AddListener(OnNormalRunExit);

        _normalRunInteractable.InteractableEvents[1].Receiver.OnPress.AddListener(OnNormalRunPressed);
        _normalRunInteractable.InteractableEvents[1].Receiver.OnRelease.AddListener(OnNormalRunRelease);

        // The pressable button routes to the same handlers as the Interactable receiver, so
        // pointer clicks and direct touch lead to the same result.
        _normalRunPressableButtonHoloLens2.ButtonPressed.AddListener(OnNormalRunPressed);
        _normalRunPressableButtonHoloLens2.ButtonReleased.AddListener(OnNormalRunRelease);

        _returnInteractable.InteractableEvents[0].Receiver.OnFocusOn.AddListener(OnReturnEnter);
        _returnInteractable.InteractableEvents[0].Receiver.OnFocusOff.AddListener(OnReturnExit);

        _returnInteractable.InteractableEvents[1].Receiver.OnPress.AddListener(OnReturnPressed);
        _returnInteractable.InteractableEvents[1].Receiver.OnRelease.AddListener(OnReturnRelease);
        
        _returnPressableButtonHoloLens2.ButtonPressed.AddListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.AddListener(OnReturnRelease);

        // The structure button uses a helper that takes the same four handlers, in the order
        // enter, exit, pressed, release. RemoveListener in OnViewHide must get them in the same
        // order.
        MRTKButtonListener.AddListener(_structureInteractable, _structurePressableButtonHoloLens2, OnStructureEnter,
            OnStructureExit, OnStructurePressed, OnStructureRelease);
    }

    protected override void InitView()
    {
        BindUi(ref _normalRun, "NormalRun");
        BindUi(ref _normalRunInteractable, "NormalRun");
        BindUi(ref _normalRunPressableButtonHoloLens2, "NormalRun");
        BindUi(ref _normalRunSelect, "NormalRunSelect");
        BindUi(ref _normalRunNoSelect, "NormalRunNoSelect");
        
        BindUi(ref _structure, "Structure");
        BindUi(ref _structureInteractable, "Structure");
        BindUi(ref _structurePressableButtonHoloLens2, "Structure");
        BindUi(ref _structureSelect, "StructureSelect");
        BindUi(ref _structureNoSelect, "StructureNoSelect");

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
        // The enter and exit handlers always set the two images to opposite states, so only one of
        // each pair is visible.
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
        // A release counts only if the button still has focus or is still being touched. Releasing
        // after moving off the button therefore cancels the navigation.
        if (!_returnInteractable.HasFocus && !_returnPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The wait runs before the window changes, so the release sound starts while this window
        // is still showing.
        await UniTask.Delay(System.TimeSpan.FromMilliseconds(245));
        // This window is hidden before the target window is shown, so the two are never visible
        // together.
        HideThisView();
        ShowView(typeof(PracticeMode));
    }
    private void OnStructureEnter()
    {
        DisPlayObj(true, _structureSelect);
        DisPlayObj(false, _structureNoSelect);
    }

    private void OnStructureExit()
    {
        DisPlayObj(false, _structureSelect);
        DisPlayObj(true, _structureNoSelect);
    }

    private void OnStructurePressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnStructureRelease()
    {
        if (!_structureInteractable.HasFocus && !_structurePressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(System.TimeSpan.FromMilliseconds(245));
        HideThisView();
        ShowView(typeof(Structure));
    }
    
    private void OnNormalRunEnter()
    {
        DisPlayObj(true, _normalRunSelect);
        DisPlayObj(false, _normalRunNoSelect);
    }

    private void OnNormalRunExit()
    {
        DisPlayObj(false, _normalRunSelect);
        DisPlayObj(true, _normalRunNoSelect);
    }
    
    private void OnNormalRunPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnNormalRunRelease()
    {
        if (!_normalRunInteractable.HasFocus && !_normalRunPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(System.TimeSpan.FromMilliseconds(245));
        HideThisView();
        ShowView(typeof(NormalRun));
    }

    /// <summary>
    /// Every listener added in Init is removed here. A listener added there but not removed here
    /// would fire twice after the window is shown again.
    /// </summary>
    public override void OnViewHide()
    {
        base.OnViewHide();
        _normalRunInteractable.InteractableEvents[0].Receiver.OnFocusOn.RemoveListener(OnNormalRunEnter);
        _normalRunInteractable.InteractableEvents[0].Receiver.OnFocusOff.RemoveListener(OnNormalRunExit);

        _normalRunInteractable.InteractableEvents[1].Receiver.OnPress.RemoveListener(OnNormalRunPressed);
        _normalRunInteractable.InteractableEvents[1].Receiver.OnRelease.RemoveListener(OnNormalRunRelease);

        _normalRunPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnNormalRunPressed);
        _normalRunPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnNormalRunRelease);
        
        _returnInteractable.InteractableEvents[0].Receiver.OnFocusOn.RemoveListener(OnReturnEnter);
        _returnInteractable.InteractableEvents[0].Receiver.OnFocusOff.RemoveListener(OnReturnExit);

        _returnInteractable.InteractableEvents[1].Receiver.OnPress.RemoveListener(OnReturnPressed);
        _returnInteractable.InteractableEvents[1].Receiver.OnRelease.RemoveListener(OnReturnRelease);
        
        _returnPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnReturnRelease);
        // Same arguments as the AddListener call in Init, so the same delegates are detached.
        MRTKButtonListener.RemoveListener(_structureInteractable, _structurePressableButtonHoloLens2, OnStructureEnter,
            OnStructureExit, OnStructurePressed, OnStructureRelease);
    }
}
