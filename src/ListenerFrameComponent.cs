/*
 * Typed wrappers forward each call to ListenerFrameComponent.Instance.CallListener under the key
 * "Class.Method", built from string literals. The fields of the partial ListenerFrameComponent
 * hold one wrapper per target class. A call does anything only if its literals match an
 * [AddListenerEvent] method, registered when Start ran, on an object of that class; otherwise
 * CallListener silently does nothing. Arguments travel as an object array and must fit the
 * target's parameters. Instance is null until Start, so calling a wrapper earlier throws.
 */
using _Scripts.SelfDrive.EditScene.EventListener.VallezaExample;

namespace VallezaFramework
{
    /// <summary>
    /// Generated part: one listener per window or scene component whose [AddListenerEvent] methods
    /// other scripts call.
    /// </summary>
    public partial class ListenerFrameComponent
    {
        public NormalRunListener normalRun = new NormalRunListener();
        public DeviceSplitListener deviceSplit = new DeviceSplitListener();
        public NormalRunSceneComponentListener normalRunSceneComponent = new NormalRunSceneComponentListener();
        public DeviceSplitSceneComponentListener deviceSplitSceneComponent = new DeviceSplitSceneComponentListener();
        public ButtonAudioSceneComponentListener buttonAudioSceneComponent = new ButtonAudioSceneComponentListener();
        public DeviceNameSelectListener deviceNameSelect = new DeviceNameSelectListener();
    }
}

namespace _Scripts.SelfDrive.EditScene.EventListener.VallezaExample
{
    using VallezaFramework;

    public class NormalRunListener
    {
        public void SetGasHighLightState(bool isOn) =>
            ListenerFrameComponent.Instance.CallListener("NormalRun", "SetGasHighLightState", isOn);

        public void SetLiquidHighLightState(bool isOn) =>
            ListenerFrameComponent.Instance.CallListener("NormalRun", "SetLiquidHighLightState", isOn);
    }

    public class DeviceSplitListener
    {
        public void SetTx2Enable(bool setactive) =>
            ListenerFrameComponent.Instance.CallListener("DeviceSplit", "SetTx2Enable", setactive);
    }

    public class NormalRunSceneComponentListener
    {
        public void OnInit() => ListenerFrameComponent.Instance.CallListener("NormalRunSceneComponent", "OnInit");
        public void EnterGravity() => ListenerFrameComponent.Instance.CallListener("NormalRunSceneComponent", "EnterGravity");
        public void EnterLight() => ListenerFrameComponent.Instance.CallListener("NormalRunSceneComponent", "EnterLight");
        public void OnEnd() => ListenerFrameComponent.Instance.CallListener("NormalRunSceneComponent", "OnEnd");
    }

    public class DeviceSplitSceneComponentListener
    {
        public void DeviceSplitInit() =>
            ListenerFrameComponent.Instance.CallListener("DeviceSplitSceneComponent", "DeviceSplitInit");

        /// <summary>
        /// SetDeviceSplit(0) starts the part sequence; each step schedules the next itself, so this
        /// one call runs through all the parts.
        /// </summary>
        public void SetDeviceSplit(int index) =>
            ListenerFrameComponent.Instance.CallListener("DeviceSplitSceneComponent", "SetDeviceSplit", index);

        public void StopDeviceSplit() =>
            ListenerFrameComponent.Instance.CallListener("DeviceSplitSceneComponent", "StopDeviceSplit");
    }

    public class ButtonAudioSceneComponentListener
    {
        public void PlayButtonPressAudio() =>
            ListenerFrameComponent.Instance.CallListener("ButtonAudioSceneComponent", "PlayButtonPressAudio");

        public void PlayButtonUnpressAudio() =>
            ListenerFrameComponent.Instance.CallListener("ButtonAudioSceneComponent", "PlayButtonUnpressAudio");
    }

    public class DeviceNameSelectListener
    {
        /// <summary>
        /// index is boxed into the argument array. The target OnSelect is private, but it is still
        /// reached because registration includes non-public methods.
        /// </summary>
        public void OnSelect(int index) => ListenerFrameComponent.Instance.CallListener("DeviceNameSelect", "OnSelect", index);
    }
}
