/*
 * Drives the normal-run panel: a return button that swaps its select and no-select images on focus
 * and, on release, goes back to the DeviceRun view, plus liquid and gas buttons whose no-select
 * image blinks against a highlight image until they are focused. Releasing liquid or gas calls the
 * scene component's EnterGravity or EnterLight and hides that button. The scene component calls
 * back into SetLiquidHighLightState and SetGasHighLightState, so the liquid step is offered first
 * and the gas step after it. InitView binds the fields by name, and Init then uses them;
 * OnViewHide removes the same listeners and ends the scene component.
 */
using _Scripts.SelfDrive.EditScene.EventListener.VallezaExample;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 普通运行 UI 组件，管理返回、液体、气体按钮的交互、高亮闪烁与场景流程推进。
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class NormalRun : BaseWindow
{
    /// <summary>
    /// Each button is bound in InitView as a GameObject, its Interactable and its
    /// PressableButtonHoloLens2, which are the two input paths listened to, plus the images swapped
    /// to show focus.
    /// </summary>
    private GameObject _return;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    private Image _returnSelect;
    private Image _returnNoSelect;

    /// <summary>
    /// During a blink the HighLight image alternates with the NoSelect image; the Select image
    /// replaces both while the button is focused.
    /// </summary>
    private Image _liquidNoSelect;
    private Image _liquidSelect;
    private Image _liquidHighLight;
    private GameObject _liquid;
    private Interactable _liquidInteractable;
    private PressableButtonHoloLens2 _liquidPressableButtonHoloLens2;



    private Image _gasNoSelect;
    private Image _gasSelect;
    private Image _gasHighLight;
    private GameObject _gas;
    private Interactable _gasInteractable;
    private PressableButtonHoloLens2 _gasPressableButtonHoloLens2;

    private bool feedSelected = false;
    
    private bool steamSelected = false;
    
    private bool refluxSelected = false;

    /// <summary>
    /// Handles of the running blinks; each start stores its coroutine here, so the next start can
    /// stop it and replace it rather than run beside it.
    /// </summary>
    private Coroutine liquidCoroutine;
    private Coroutine gasCoroutine;

    /// <summary>
    /// 初始化按钮交互与场景组件
    /// </summary>
    public override void Init()
    {
        // 返回按钮交互
        _returnInteractable.InteractableEvents[0].Receiver.OnFocusOn.AddListener(OnReturnEnter);
        // The first event receiver of the Interactable supplies focus on and off, which drive the
        // image swap.
        _returnInteractable.InteractableEvents[0].Receiver.OnFocusOff.AddListener(OnReturnExit);
        // Presses arrive both through the second event receiver and through the HoloLens 2
        // pressable button, so the same press and release handlers are attached to each.
        _returnInteractable.InteractableEvents[1].Receiver.OnPress.AddListener(OnReturnPressed);
        _returnInteractable.InteractableEvents[1].Receiver.OnRelease.AddListener(OnReturnRelease);
        _returnPressableButtonHoloLens2.ButtonPressed.AddListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.AddListener(OnReturnRelease);


        // The liquid and gas buttons get the same four handlers (enter, exit, press, release)
        // through MRTKButtonListener, and OnViewHide removes them with the matching call.
        MRTKButtonListener.AddListener(_liquidInteractable,_liquidPressableButtonHoloLens2,OnLiquidEnter,OnLiquidExit,OnLiquidPressed,OnLiquidRelease);
        
        MRTKButtonListener.AddListener(_gasInteractable,_gasPressableButtonHoloLens2,OnGasEnter,OnGasExit,OnGasPressed,OnGasRelease);


        // The scene component's OnInit hides its cqt entities, switches the gas highlight off and
        // starts the liquid blink.
        ListenerFrameComponent.Instance.normalRunSceneComponent.OnInit();
    }
        
    protected override void InitView()
    {
        BindUi(ref _return,"Return");
        BindUi<Interactable>(ref _returnInteractable,"Return");
        BindUi<PressableButtonHoloLens2>(ref _returnPressableButtonHoloLens2,"Return");
        BindUi<Image>(ref _returnSelect,"ReturnSelect");
        BindUi<Image>(ref _returnNoSelect,"ReturnNoSelect");

        BindUi<Image>(ref _liquidNoSelect,"LiquidNoSelect");
        BindUi<Image>(ref _liquidSelect,"LiquidSelect");
        BindUi<Image>(ref _liquidHighLight,"LiquidHighLight");
        BindUi(ref _liquid,"Liquid");
        BindUi<Interactable>(ref _liquidInteractable,"Liquid");
        BindUi<PressableButtonHoloLens2>(ref _liquidPressableButtonHoloLens2,"Liquid");



        BindUi<Image>(ref _gasNoSelect,"GasNoSelect");
        BindUi<Image>(ref _gasSelect,"GasSelect");
        BindUi<Image>(ref _gasHighLight,"GasHighLight");
        BindUi(ref _gas,"Gas");
        BindUi<Interactable>(ref _gasInteractable,"Gas");
        BindUi<PressableButtonHoloLens2>(ref _gasPressableButtonHoloLens2,"Gas");
        


    }

    protected override void InitListener()
    {
        
    }

    /// <summary>
    /// 返回按钮进入处理，显示高亮图标
    /// </summary>
    private void OnReturnEnter()
    {
        DisPlayObj(true, _returnSelect);
        DisPlayObj(false, _returnNoSelect);
    }

    /// <summary>
    /// 返回按钮退出处理，恢复默认图标
    /// </summary>
    private void OnReturnExit()
    {
        DisPlayObj(false, _returnSelect);
        DisPlayObj(true, _returnNoSelect);
    }

    /// <summary>
    /// 返回按钮按下时触发按压音效
    /// </summary>
    private void OnReturnPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// 返回按钮释放逻辑：播放松开声、隐藏视图并返回设备界面
    /// </summary>
    private async void OnReturnRelease()
    {
        // A release counts only while the button still has focus or is being touched; releasing
        // after moving off both leaves the view as it is.
        if (!_returnInteractable.HasFocus && !_returnPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The 245 ms wait sits between the release sound and the swap to DeviceRun; the liquid and
        // gas releases use the same wait.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        HideThisView();
        ShowView(typeof(DeviceRun));
    }

    /// <summary>
    /// 液体按钮进入处理，显示选中图标并停止高亮闪烁
    /// </summary>
    private void OnLiquidEnter()
    {
        // Starting the task with false stops any running blink first, so the select image then
        // takes the no-select image's place.
        liquidCoroutine = StartCoroutine(SetLiquidHighLightTask(false));
        DisPlayObj(true, _liquidSelect);
        DisPlayObj(false, _liquidNoSelect);
        DisPlayObj(false, _liquidHighLight);
    }


    
    /// <summary>
    /// 液体按钮退出处理，恢复默认图标并启动高亮闪烁
    /// </summary>
    private void OnLiquidExit()
    {
        DisPlayObj(true, _liquidNoSelect);
        DisPlayObj(false, _liquidSelect);
        // Restarting with true replaces any earlier blink, which then alternates the highlight and
        // no-select images every 0.5 s.
        liquidCoroutine = StartCoroutine(SetLiquidHighLightTask(true));
    }
    

    /// <summary>
    /// 液体按钮按下时触发按压音效
    /// </summary>
    private void OnLiquidPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// 液体按钮释放逻辑：进入重力阶段并隐藏按钮
    /// </summary>
    private async void OnLiquidRelease()
    {
        if (!_liquidInteractable.HasFocus && !_liquidPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        
        // EnterGravity plays the gravity animations and, in its last scheduled task, offers the
        // gas button through SetGasHighLightState(true).
        ListenerFrameComponent.Instance.normalRunSceneComponent.EnterGravity();
        // The liquid button is hidden after the stage starts, and stays hidden until
        // SetLiquidHighLightState(true) shows it again.
        DisPlayObj(false, _liquidPressableButtonHoloLens2.gameObject);
        DisPlayObj(false, _liquidSelect);
    }


    /// <summary>
    /// 设置液体高亮开关，触发闪烁或恢复默认图标
    /// </summary>
    [AddListenerEvent]
    private void SetLiquidHighLightState(bool isOn)
    {
        // Turning on also shows the liquid button and hides the gas button; turning off only stops
        // the blink and leaves both buttons' visibility as they are.
        liquidCoroutine = StartCoroutine(SetLiquidHighLightTask(isOn));
        if (isOn)
        {
            
            DisPlayObj(true, _liquidPressableButtonHoloLens2.gameObject);
            DisPlayObj(false, _gasPressableButtonHoloLens2.gameObject);
        }
    }


    /// <summary>
    /// 气体按钮进入处理，显示选中图标并停止高亮闪烁
    /// </summary>
    private void OnGasEnter()
    {
        gasCoroutine = StartCoroutine(SetGasHighLightTask(false));
        DisPlayObj(true, _gasSelect);
        DisPlayObj(false, _gasNoSelect);
        DisPlayObj(false, _gasHighLight);
    }


    /// <summary>
    /// 气体按钮退出处理，恢复默认图标并启动高亮闪烁
    /// </summary>
    private void OnGasExit()
    {
        DisPlayObj(false, _gasSelect);
        DisPlayObj(true, _gasNoSelect);
        gasCoroutine = StartCoroutine(SetGasHighLightTask(true));
    }
        


    /// <summary>
    /// 设置 tx2 实体的显示状态
    /// </summary>
    [AddListenerEvent]
    private void SetTx2Enable(bool setactive)
    {
        // Shows or hides the entity named tx2 through DisplayEntity.
        DisplayEntity(setactive, "tx2");
    }

    /// <summary>
    /// 控制液体按钮高亮闪烁协程的开关
    /// </summary>
    private System.Collections.IEnumerator SetLiquidHighLightTask(bool isOn)
    {
        // StartCoroutine runs this body up to its first yield before returning, so here the field
        // still holds the previously started blink, which is the one stopped; the caller then
        // overwrites the field with the new coroutine.
        if (liquidCoroutine !=null)
        {
            StopCoroutine(liquidCoroutine);
        }
        if (isOn)
        {
            // Loops until stopped: the first half second shows the no-select image, the second the
            // highlight, giving a one second blink.
            while (true)
            {
                DisPlayObj(false,_liquidHighLight);
                DisPlayObj(true,_liquidNoSelect);
                yield return new WaitForSeconds(0.5f);
                DisPlayObj(true, _liquidHighLight);
                DisPlayObj(false,_liquidNoSelect);
                yield return new WaitForSeconds(0.5f);

            }
            
        }
        else
        {
            // With false the body never yields, so the coroutine ends at once after restoring the
            // no-select image.
            DisPlayObj(false,_liquidHighLight);
            DisPlayObj(true,_liquidNoSelect);
        }
    }

    /// <summary>
    /// 气体按钮按下时触发按压音效
    /// </summary>
    private void OnGasPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// 气体按钮释放逻辑：进入光照阶段并隐藏按钮
    /// </summary>
    private async void OnGasRelease()
    {
        if (!_gasInteractable.HasFocus && !_gasPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        
        ListenerFrameComponent.Instance.normalRunSceneComponent.EnterLight();
        DisPlayObj(false, _gasPressableButtonHoloLens2.gameObject);
        DisPlayObj(false, _gasSelect.gameObject);
    }

    /// <summary>
    /// 设置气体按钮高亮开关并关闭液体高亮
    /// </summary>
    [AddListenerEvent]
    private void SetGasHighLightState(bool isOn)
    {
        gasCoroutine = StartCoroutine(SetGasHighLightTask(isOn));
        // Gas button visibility follows isOn, and the liquid blink is stopped in both cases; with
        // false this runs from OnInit and from EnterLight's last task.
        DisPlayObj(isOn, _gasPressableButtonHoloLens2.gameObject);
        SetLiquidHighLightState(false);
    }
        

    /// <summary>
    /// 控制气体按钮高亮闪烁协程的开关
    /// </summary>
    private System.Collections.IEnumerator SetGasHighLightTask(bool isOn)
    {
        if (gasCoroutine !=null)
        {
            StopCoroutine(gasCoroutine);
        }
        if (isOn)
        {
            while (true)
            {
                DisPlayObj(false,_gasHighLight);
                DisPlayObj(true,_gasNoSelect);
                yield return new WaitForSeconds(0.5f);
                DisPlayObj(true, _gasHighLight);
                DisPlayObj(false,_gasNoSelect);
                yield return new WaitForSeconds(0.5f);

            }
        }
        // Reached only when isOn is false, since the loop above has no exit; it leaves the gas
        // button on its no-select image.
        DisPlayObj(false,_gasHighLight);
        DisPlayObj(true,_gasNoSelect);
    }
    

 
   

    /// <summary>
    /// 视图隐藏时移除按钮监听并关闭场景组件
    /// </summary>
    public override void OnViewHide()
    {
        base.OnViewHide();
        _returnInteractable.InteractableEvents[0].Receiver.OnFocusOn.RemoveListener(OnReturnEnter);
        _returnInteractable.InteractableEvents[0].Receiver.OnFocusOff.RemoveListener(OnReturnExit);
        _returnInteractable.InteractableEvents[1].Receiver.OnPress.RemoveListener(OnReturnPressed);
        _returnInteractable.InteractableEvents[1].Receiver.OnRelease.RemoveListener(OnReturnRelease);
        _returnPressableButtonHoloLens2.ButtonPressed.RemoveListener(OnReturnPressed);
        _returnPressableButtonHoloLens2.ButtonReleased.RemoveListener(OnReturnRelease);


        MRTKButtonListener.RemoveListener(_liquidInteractable,_liquidPressableButtonHoloLens2,OnLiquidEnter,OnLiquidExit,OnLiquidPressed,OnLiquidRelease);
        
        MRTKButtonListener.RemoveListener(_gasInteractable,_gasPressableButtonHoloLens2,OnGasEnter,OnGasExit,OnGasPressed,OnGasRelease);
        
        // OnEnd shows the cqt entities again, hides the stage entities and deletes the pending
        // stage tasks by name.
        ListenerFrameComponent.Instance.normalRunSceneComponent.OnEnd();
        // The blinks are stopped through the coroutines they were started as.
        StopCoroutine(liquidCoroutine);
        StopCoroutine(gasCoroutine);
        
        

    }
}
