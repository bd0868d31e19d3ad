/*
 * Drives the host end to end by sending it text commands, as a user would, and checking the lines
 * it prints. Run redirects the console, feeds the commands to the host in order and returns only
 * what they printed. Each test then asserts on those lines: a timestamp in seconds, a + or -
 * before an object path, audio events, label moves and text reads. The clock moves only on "wait"
 * commands, so timestamps keep adding up across all the Run calls in one test.
 */
using System;
using System.IO;
using System.Linq;
using VallezaFramework;
using Xunit;

/// <summary>Each test builds the host's scene and types commands into it, as a user would.</summary>
public class HostTests
{
    /// <summary>
    /// xUnit makes a new class instance for every test, so each test gets its own Host, while all
    /// Run calls inside one test share its state and clock.
    /// </summary>
    private readonly Host _host = new Host();

    /// <summary>
    /// Returns only the lines printed by this call, so each assertion sees one step's output and
    /// not the whole test's history.
    /// </summary>
    private string[] Run(params string[] commands)
    {
        var output = new StringWriter();
        // The previous writer is kept and put back in finally, so a command that throws doesn't
        // leave the console redirected for other tests.
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (var command in commands) _host.Run(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        // Blank lines are dropped, so a step that prints nothing gives an empty array for
        // Assert.Empty.
        return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void MenuReleaseOpensTheNextViewAfterTheClickAndACancelledReleaseDoesNot()
    {
        var shown = Run("show DeviceRun");
        Assert.Contains("0.00s +DeviceRun/NormalRun/NormalRunNoSelect", shown);
        Assert.DoesNotContain("0.00s +DeviceRun/NormalRun/NormalRunSelect", shown);

        // Focus leaves before the press, so the later release triggers nothing, even after
        // waiting.
        Run("focus Return", "unfocus Return", "press Return");
        Assert.Empty(Run("release Return", "wait 0.3"));

        Run("focus NormalRun", "press NormalRun");
        // Release happens at 0.30s and the view swap is printed at 0.55s, 0.25s later, so "wait
        // 0.2" is too early to show it and the next "wait 0.1" shows it.
        Assert.Equal(new[] { "audio: ButtonUnpress" }, Run("release NormalRun", "wait 0.2"));
        var opened = Run("wait 0.1");
        Assert.Contains("0.55s -DeviceRun", opened);
        Assert.Contains("0.55s +NormalRun", opened);
    }

    [Fact]
    public void FingerPushOnAMenuShownAgainPlaysEachClipOnce()
    {
        // Structure is pushed at 0.30s and opens 0.25s later at 0.55s; the counts show the
        // re-shown menu plays each clip once.
        Run("show DeviceRun", "push NormalRun", "wait 0.3", "show DeviceRun");
        var pushed = Run("push Structure", "wait 0.3");
        Assert.Equal(1, pushed.Count(line => line == "audio: ButtonPress"));
        Assert.Equal(1, pushed.Count(line => line == "audio: ButtonUnpress"));
        Assert.Contains("0.55s +Structure", pushed);
    }

    [Fact]
    public void LiquidReleaseBringsTheGravityStagesAndGasTheLightStages()
    {
        var shown = Run("show NormalRun", "wait 0.5");
        Assert.Contains("0.00s -Device/cqt_lout", shown);
        Assert.Contains("0.50s +NormalRun/Liquid/LiquidHighLight", shown);
        Assert.DoesNotContain(shown, line => line.Contains("+NormalRun/Gas"));

        // Liquid is released at 0.50s, so the stages start 0.25s later at 0.75s, and Gas shows at
        // 11.45s, within the wait that ends at 11.50s.
        var gravity = Run("focus Liquid", "release Liquid", "wait 11");
        Assert.Contains("0.75s -NormalRun/Liquid", gravity);
        Assert.Contains("0.75s Device/tx1/tx1_1 plays \"2 1\"", gravity);
        Assert.Contains("2.45s +Device/tx2", gravity);
        Assert.Contains("4.45s Device/tx3/tx3_1 plays \"1\"", gravity);
        Assert.Contains("10.45s Device/tx4/tx4_2 plays \"2 1\"", gravity);
        Assert.Contains("11.45s +NormalRun/Gas", gravity);

        // Gas is released at 11.50s, so its stages start at 11.75s; the silent "wait 2" shows
        // nothing follows 17.55s.
        var light = Run("focus Gas", "release Gas", "wait 8.5");
        Assert.Contains("11.75s -NormalRun/Gas", light);
        Assert.Contains("11.75s Device/tx5/tx5_2 plays \"2 1\"", light);
        Assert.Contains("13.45s Device/tx6/tx6_1 plays \"2 1\"", light);
        Assert.Contains("17.55s Device/tx7/tx7_2 plays \"2 1\"", light);
        Assert.Empty(Run("wait 2"));
    }

    [Fact]
    public void LeavingMidStageResetsTheDeviceCancelsTheStagesAndTheNextVisitStartsClean()
    {
        Run("show NormalRun", "focus Liquid", "release Liquid", "wait 2", "focus Return", "press Return");
        // Return is released at 2.00s and takes effect at 2.25s; the silent "wait 10" shows the
        // pending stages were cancelled.
        var left = Run("release Return", "wait 0.3");
        Assert.Contains("2.25s +DeviceRun", left);
        Assert.Contains("2.25s +Device/cqt_lout", left);
        Assert.Contains("2.25s -Device/tx1", left);
        Assert.Contains("2.25s -Device/tx2", left);
        Assert.Empty(Run("wait 10"));

        // Push happens at 12.30s, so the view opens at 12.55s.
        var again = Run("push NormalRun", "wait 0.3");
        Assert.Contains("12.55s -Device/cqt_lout", again);
        Assert.Contains("12.55s +NormalRun/Liquid", again);
        Assert.DoesNotContain(again, line => line.Contains("+NormalRun/Gas"));
        Assert.Equal(new[] { "audio: ButtonPress" }, Run("press Return"));
    }

    [Fact]
    public void SplitRaisesLabelsStepsAfterEachClipAndReturnRestoresAndStopsIt()
    {
        var shown = Run("show DeviceSplit");
        Assert.Contains("audio: cqt_lout_intro", shown);
        Assert.Contains("0.00s +Device/cqt_lout_high", shown);
        Assert.Contains("0.00s Device/DEToolTip/Pivot/Label moves to (3.159023E-05, 0.56, -0.002719105)", shown);

        // The next step comes 3s after the intro.
        var step = Run("wait 3");
        Assert.Contains("audio: DE_intro", step);
        Assert.Contains("3.00s -Device/cqt_lout_high", step);
        Assert.Contains("3.00s +Device/DEToolTip", step);

        // Leaving stops the playing clip and moves a label; the silent "wait 15" shows no further
        // steps.
        var left = Run("focus Return", "press Return", "release Return", "wait 0.3");
        Assert.Contains("audio stopped: DE_intro", left);
        Assert.Contains("3.25s +PracticeMode", left);
        Assert.Contains("3.25s -Device/DEToolTip", left);
        Assert.Contains("3.25s Device/RKToolTip/Pivot/Label moves to (3.159023E-05, 0.1305738, -0.002719105)", left);
        Assert.Empty(Run("wait 15"));
    }

    [Fact]
    public void SplitEndsAfterTheLastPart()
    {
        // Sixteen seconds cover every part, and the last hides at 15.00s after five clips.
        var steps = Run("show DeviceSplit", "wait 16");
        Assert.Contains("15.00s -Device/cqt_dicg_high", steps);
        Assert.Equal(5, steps.Count(line => line.StartsWith("audio:")));
    }

    [Fact]
    public void DeviceNamesAreShownAndATapMovesTheSelection()
    {
        Assert.Contains("0.00s DeviceNameSelect/Item2/DeviceContent reads \"Separator B\"", Run("show DeviceNameSelect"));
        // The true argument also returns inactive items.
        var items = ListenerFrameComponent.Instance.transform.root.gameObject.GetComponentsInChildren<DeviceNameSelectItem>(true);
        Assert.Equal(new[] { "Separator A", "Separator B", "Separator C" }, items.Select(item => item.deviceName));

        Assert.Equal(new[] { "0.00s +DeviceNameSelect/Item1/DeviceSelect", "0.00s -DeviceNameSelect/Item1/DeviceUnSelect" },
            Run("focus Item1/DeviceSure", "press Item1/DeviceSure", "release Item1/DeviceSure"));
        // Tapping Item3 also clears Item1's selection.
        Assert.Equal(new[]
            {
                "0.00s -DeviceNameSelect/Item1/DeviceSelect", "0.00s +DeviceNameSelect/Item1/DeviceUnSelect",
                "0.00s +DeviceNameSelect/Item3/DeviceSelect", "0.00s -DeviceNameSelect/Item3/DeviceUnSelect"
            },
            Run("unfocus Item1/DeviceSure", "focus Item3/DeviceSure", "press Item3/DeviceSure", "release Item3/DeviceSure"));
    }

    [Fact]
    public void AWrongCommandOrNamePrintsOneLineAndTheHostGoesOn()
    {
        // Each of the five bad commands prints exactly one line, and the next command still works.
        Assert.Equal(5, Run("fly", "show Nothing", "focus Nothing", "focus DeviceSure", "wait soon").Length);
        Assert.Contains("0.00s +DeviceRun", Run("show DeviceRun"));
    }
}
