/*
 * Runs the scripts from a console: the top-level loop feeds each input line to one Host until
 * input ends, echoing the line first when input is redirected. The Host constructor resets the
 * frame loop and builds the windows, the device model and the framework object under one Scene
 * root. It then runs the framework's Start and snapshots every object below Scene. A command shows
 * a window, drives one button's focus, air tap or finger push, or advances the clock in fixed
 * frames. After each command, the new snapshot is compared with the last one and each difference
 * is printed with the time, naming objects by their path below Scene.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.MixedReality.Toolkit.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VallezaFramework;

var host = new Host();
Console.WriteLine("commands: show View, focus B, unfocus B, press B, release B, push B, wait S (one a line)");
string line;
while ((line = Console.ReadLine()) != null)
{
    // With piped input the typed command is not seen, so it is printed here to keep each command
    // next to its output.
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    host.Run(line);
}

/// <summary>
/// Unity's part: builds the scene, runs the framework's start, then frames of a fixed step, and turns
/// typed commands into gaze, air tap and finger input. After each command (and each frame of a wait)
/// it prints what changed.
/// </summary>
public class Host
{
    /// <summary>
    /// Each frame of a wait advances the clock by this much, so wait 0.5 runs 50 frames.
    /// </summary>
    public const float FrameStep = 0.01f;
    /// <summary>
    /// Shared by BuildDevice and BuildFrame: index i gives a part's default y of 0.1 * i and its
    /// intro clip length PartClipLengths[i], so both arrays must keep the same length and order.
    /// </summary>
    private static readonly string[] Parts = { "cqt_lout", "DE", "RK", "BWC", "cqt_dicg" };
    private static readonly float[] PartClipLengths = { 3f, 4f, 3f, 3f, 2f };

    private readonly Transform _scene = new GameObject("Scene").transform;
    /// <summary>
    /// The last printed state of every object below Scene, keyed by its Transform; PrintChanges
    /// compares against it and then replaces it.
    /// </summary>
    private Dictionary<Transform, (bool shown, string state, string text, Vector3 position)> _seen;

    public Host()
    {
        // Clears coroutines left from earlier runs and sets the clock and Time.time back to 0.
        PlayerLoop.Reset();
        BuildWindows();
        BuildDevice();
        // Start must come after both builds, because it prepares and hides the windows and
        // registers listener methods only on objects present at that moment.
        BuildFrame().Start();
        // Taken after Start, so the windows that Prepare hid count as the starting state and are
        // not printed as changes.
        _seen = Snapshot();
    }

    public void Run(string line)
    {
        // Splits into at most two parts, the command and the rest, so a button path that holds
        // spaces stays whole as the argument.
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "show":
                // Hidden windows are searched too, since Start hides them all. The match is on the
                // class name, as in "show NormalRun".
                var view = _scene.gameObject.GetComponentsInChildren<BaseWindow>(true)
                    .FirstOrDefault(w => w.GetType().Name == argument);
                if (view == null)
                {
                    Console.WriteLine("no view named " + argument);
                    return;
                }
                // The found window passes its own type, so ShowView shows that same window and
                // runs its Init.
                view.ShowView(view.GetType());
                break;
            case "focus":
            case "unfocus":
            case "press":
            case "release":
            case "push":
                // FindButton has already printed the reason when it returns null.
                var button = FindButton(argument);
                if (button == null) return;
                // "focus" and "unfocus" both end with "focus" and differ only in the argument to
                // SetFocus; "press" and "release" likewise share SetPress.
                if (words[0] == "push") button.gameObject.GetComponent<PressableButtonHoloLens2>().Push();
                else if (words[0].EndsWith("focus")) button.SetFocus(words[0] == "focus");
                else button.SetPress(words[0] == "press");
                break;
            case "wait":
                // Rejects text that does not parse and negative values; the invariant culture
                // makes "0.5" parse the same under any system locale.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) || seconds < 0)
                {
                    Console.WriteLine("wait takes seconds, such as: wait 0.5");
                    return;
                }
                // The frame count is seconds / FrameStep rounded, so wait 0.5 gives 50 frames and
                // wait 0.004 gives 0. Changes are printed after each frame so that each carries
                // its own time.
                for (var frame = 0; frame < Math.Round(seconds / FrameStep); frame++)
                {
                    PlayerLoop.RunFrame(FrameStep);
                    PrintChanges();
                }
                // Returns rather than breaking, because each frame has already printed its
                // changes.
                return;
            default:
                Console.WriteLine("unknown command: " + line.Trim());
                return;
        }
        PrintChanges();
    }

    /// <summary>The shown button whose path ends with the given name or Parent/name.</summary>
    private Interactable FindButton(string name)
    {
        // Only shown buttons count. The leading "/" makes the match cover whole path segments:
        // "Return" matches "DeviceRun/Return" but not "NoReturn". When two views are shown,
        // "Return" names two buttons and the Parent/ form is needed.
        var buttons = _scene.gameObject.GetComponentsInChildren<Interactable>(false)
            .Where(b => ("/" + PathOf(b.transform)).EndsWith("/" + name)).ToList();
        if (buttons.Count == 1) return buttons[0];
        Console.WriteLine(buttons.Count == 0
            ? "no button named " + name + " in the shown view"
            : name + " names " + buttons.Count + " buttons: write Parent/" + name);
        return null;
    }

    /// <summary>
    /// Builds a path such as "DeviceRun/NormalRun/NormalRunSelect". The recursion stops only at
    /// Scene, so the transform must lie below it.
    /// </summary>
    private string PathOf(Transform transform) =>
        transform.parent == _scene ? transform.name : PathOf(transform.parent) + "/" + transform.name;

    /// <summary>
    /// Hidden objects are included so that showing and hiding can be seen. The state is null
    /// without an Animator, and the text is null without a TextMeshProUGUI.
    /// </summary>
    private Dictionary<Transform, (bool shown, string state, string text, Vector3 position)> Snapshot() =>
        _scene.gameObject.GetComponentsInChildren<Transform>(true).Where(t => t != _scene).ToDictionary(t => t,
            t => (t.gameObject.activeInHierarchy, t.gameObject.GetComponent<Animator>()?.playedState,
                t.gameObject.GetComponent<TextMeshProUGUI>()?.text, t.localPosition));

    private void PrintChanges()
    {
        // Gaze cannot stay on a button that is no longer shown.
        foreach (var button in _scene.gameObject.GetComponentsInChildren<Interactable>(true)
                     .Where(b => b.HasFocus && !b.gameObject.activeInHierarchy))
        {
            // Fires OnFocusOff, so exit handlers run before the snapshot below and their effects
            // are printed in this same pass.
            button.SetFocus(false);
        }
        var now = Snapshot();
        // The clock after the last frame with two decimals, for example "0.50s ".
        var time = Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s ";
        foreach (var (transform, state) in now)
        {
            // Every object must exist since construction, because indexing _seen throws for a
            // transform missing from the previous snapshot.
            var before = _seen[transform];
            var path = PathOf(transform);
            if (state.shown != before.shown) Console.WriteLine(time + (state.shown ? "+" : "-") + path);
            if (state.state != before.state) Console.WriteLine(time + path + " plays \"" + state.state + "\"");
            if (state.text != before.text) Console.WriteLine(time + path + " reads \"" + state.text + "\"");
            // Compares all three floats exactly, so even a tiny move is printed.
            if (!state.position.Equals(before.position)) Console.WriteLine(time + path + " moves to " + state.position);
        }
        _seen = now;
    }

    private Transform Add(Transform parent, string name, bool shown = true)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent;
        obj.SetActive(shown);
        return obj.transform;
    }

    private T Add<T>(Transform parent, string name, bool shown = true) where T : Component, new() =>
        Add(parent, name, shown).gameObject.AddComponent<T>();

    /// <summary>
    /// The window object is named after its class, so its path starts with the same name that show
    /// takes.
    /// </summary>
    private T View<T>() where T : BaseWindow, new() => Add<T>(_scene, typeof(T).Name);

    /// <summary>
    /// FindButton looks for the Interactable and push looks for the PressableButtonHoloLens2, so
    /// both sit on the same object.
    /// </summary>
    private Transform Button(Transform parent, string name)
    {
        var button = Add(parent, name);
        button.gameObject.AddComponent<Interactable>();
        button.gameObject.AddComponent<PressableButtonHoloLens2>();
        return button;
    }

    /// <summary>A button with its Select (hidden) and NoSelect images, and a hidden HighLight image if asked.</summary>
    private void MenuButton(Component view, string name, bool highLight = false)
    {
        var button = Button(view.transform, name);
        Add<Image>(button, name + "Select", false);
        Add<Image>(button, name + "NoSelect");
        if (highLight) Add<Image>(button, name + "HighLight", false);
    }

    private void BuildWindows()
    {
        var deviceRun = View<DeviceRun>();
        MenuButton(deviceRun, "NormalRun");
        MenuButton(deviceRun, "Structure");
        MenuButton(deviceRun, "Return");

        var normalRun = View<NormalRun>();
        MenuButton(normalRun, "Return");
        MenuButton(normalRun, "Liquid", true);
        MenuButton(normalRun, "Gas", true);

        MenuButton(View<DeviceSplit>(), "Return");
        View<PracticeMode>();
        View<Structure>();

        var deviceNameSelect = View<DeviceNameSelect>();
        // Init reads deviceNameList[i] for each item, so this list must be at least as long as the
        // three items.
        deviceNameSelect.deviceNameList = new List<string> { "Separator A", "Separator B", "Separator C" };
        deviceNameSelect.deviceNameSelectItemList = new List<DeviceNameSelectItem>();
        for (var i = 1; i <= 3; i++)
        {
            var item = Add<DeviceNameSelectItem>(deviceNameSelect.transform, "Item" + i);
            Button(item.transform, "DeviceSure");
            // The unselected look shows at first and the selected one is hidden.
            Add(item.transform, "DeviceSelect", false);
            Add(item.transform, "DeviceUnSelect");
            Add<TextMeshProUGUI>(item.transform, "DeviceContent");
            deviceNameSelect.deviceNameSelectItemList.Add(item);
        }
    }

    private void BuildDevice()
    {
        var device = Add(_scene, "Device");
        Add(device, "cqt_neic_l");
        Add(device, "cqt_waik_l");
        // Every stage starts hidden; tx2 alone gets no Animator child.
        foreach (var (stage, animated) in new[] { ("tx1", "tx1_1"), ("tx2", null), ("tx3", "tx3_1"), ("tx4", "tx4_2"),
                     ("tx5", "tx5_2"), ("tx6", "tx6_1"), ("tx7", "tx7_2") })
        {
            var entity = Add(device, stage, false);
            if (animated != null) Add<Animator>(entity, animated);
        }
        for (var i = 0; i < Parts.Length; i++)
        {
            // The starting y is 0.1 * i, the same as defaultPosition in BuildFrame, so
            // DeviceSplitInit returns parts to where they began; RK (i = 2) sits at y 0.2.
            Add(device, Parts[i]).localPosition = new Vector3(0f, 0.1f * i, 0f);
            Add(device, Parts[i] + "_high", false);
            // The tooltip starts hidden and holds a Pivot with Line and Label children.
            var pivot = Add(Add(device, Parts[i] + "ToolTip", false), "Pivot");
            Add(pivot, "Line");
            // RK's label sits 0.01 higher than the others'.
            Add(pivot, "Label").localPosition = new Vector3(3.159023e-05f, Parts[i] == "RK" ? 0.1305738f : 0.1205738f, -0.002719105f);
        }
    }

    private ListenerFrameComponent BuildFrame()
    {
        var frame = Add(_scene, "Frame").gameObject;
        // Button sounds and part intros each get their own AudioSource on the same object, so
        // stopping the intro does not cut a button sound.
        var buttonAudio = frame.AddComponent<ButtonAudioSceneComponent>();
        buttonAudio.audioSource = frame.AddComponent<AudioSource>();
        buttonAudio.pressClip = new AudioClip { name = "ButtonPress", length = 0.2f };
        buttonAudio.unpressClip = new AudioClip { name = "ButtonUnpress", length = 0.2f };

        var deviceSplit = frame.AddComponent<DeviceSplitSceneComponent>();
        deviceSplit.audioSource = frame.AddComponent<AudioSource>();
        deviceSplit.deviceSplitEntityList = new List<DeviceSplitEntity>();
        deviceSplit.audioClipList = new List<AudioClip>();
        for (var i = 0; i < Parts.Length; i++)
        {
            deviceSplit.deviceSplitEntityList.Add(new DeviceSplitEntity
            {
                deviceEntityName = Parts[i],
                deviceToolTipEntityName = Parts[i] + "ToolTip",
                highEntityNameList = new List<string> { Parts[i] + "_high" },
                defaultPosition = new Vector3(0f, 0.1f * i, 0f),
                audioName = Parts[i] + "_intro"
            });
            // Named Parts[i] + "_intro" to match audioName, which SetDeviceSplit looks up. Its
            // length is the delay before the next part, for example 4 s for DE.
            deviceSplit.audioClipList.Add(new AudioClip { name = Parts[i] + "_intro", length = PartClipLengths[i] });
        }

        frame.AddComponent<NormalRunSceneComponent>();
        // Returned so that the constructor can call Start once the whole scene exists.
        return frame.AddComponent<ListenerFrameComponent>();
    }
}
