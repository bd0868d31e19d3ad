/*
 * Plays the normal-run scene's stages by showing entities, starting Animator states and queueing
 * named tasks with AddTask. NormalRun calls OnInit when its view opens, EnterGravity and
 * EnterLight on the liquid and gas releases, and OnEnd when the view hides; the tasks call back
 * into NormalRun to move the blink from liquid to gas and then stop it.
 */
using _Scripts.SelfDrive.EditScene.EventListener.VallezaExample;
using DG.Tweening;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;

/// <summary>
/// 普通运行场景组件，处理 UI 事件及各阶段动画的播放与调度。
/// </summary>
public class NormalRunSceneComponent : SceneComponent
{
    public override void StartComponent()
    {
        
    }

    [AddListenerEvent]
    public async void OnInit()
    {
        DisplayEntity(false, "cqt_lout", "cqt_neic_l", "cqt_waik_l");
        ListenerFrameComponent.Instance.normalRun.SetGasHighLightState(false);
        ListenerFrameComponent.Instance.normalRun.SetLiquidHighLightState(true);
    }


    [AddListenerEvent]
    private void EnterGravity()
    {
        DisplayEntity(true,"tx1");
        GetEntity<Animator>("tx1_1").Play("2 1");
        // Each task is named so OnEnd can delete it by the same name; the second arguments 1.7,
        // 3.7, 9.7 and 10.7 order the stages, ending with the gas button being offered.
        AddTask("ShowTx2",1.7f,1,null,null, () =>
        {
            ListenerFrameComponent.Instance.deviceSplit.SetTx2Enable(true);
        });
        AddTask("EnterGra2",3.7f,1,null,null, () =>
        {
            DisplayEntity(true,"tx3");
            GetEntity<Animator>("tx3_1").Play("1");
        });
        AddTask("EnterGra3",9.7f,1,null,null, () =>
        {

            DisplayEntity(true, "tx4");
            GetEntity<Animator>("tx4_2").Play("2 1");
        });
        AddTask("EnterGas4",10.7f,1,null,null, () =>
        {
            ListenerFrameComponent.Instance.normalRun.SetGasHighLightState(true);
           
        });

    }
    [AddListenerEvent]
    private void EnterLight()
    {
        DisplayEntity(true, "tx5");
        GetEntity<Animator>("tx5_2").Play("2 1");
        AddTask("EnterLig1",1.7f,1,null,null, () =>
        {
            DisplayEntity(true, "tx6");
            GetEntity<Animator>("tx6_1").Play("2 1");
        });
        
        AddTask("EnterLig2",5.8f,1,null,null, () =>
        {
            DisplayEntity(true, "tx7");
            GetEntity<Animator>("tx7_2").Play("2 1");
        });
            
        // This last task stops the gas blink and hides the gas button.
        AddTask("EnterLig3",8f,1,null,null, () =>
        {
            ListenerFrameComponent.Instance.normalRun.SetGasHighLightState(false);
        });
    }

    public override void EndComponent()
    {
        
    }
    
    [AddListenerEvent]
    private void OnEnd()
    {
        DisplayEntity(true, "cqt_lout", "cqt_neic_l", "cqt_waik_l");
        DisplayEntity(false,"tx1","tx3","tx4","tx5","tx6","tx7");
        
        ListenerFrameComponent.Instance.deviceSplit.SetTx2Enable(false);
        
        DeleteTask("ShowTx2");
        DeleteTask("EnterGra2");
        DeleteTask("EnterGra3");
        DeleteTask("EnterGas4");
        DeleteTask("EnterLig1");
        DeleteTask("EnterLig2");
        DeleteTask("EnterLig3");
        
    }
}
