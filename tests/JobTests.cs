/*
 * Each test builds a fresh Host, drives it with text gestures, and checks the result through the
 * named objects in its scene, the current view and the lines in Engine.Log. Do and Open turn a
 * list of gestures into steps and assert that each one succeeds. Shown and Count read the scene
 * and the log after those steps. Every release is followed by a wait of at least 0.245 s, so the
 * 245 ms handler has switched the view before the next assertion. Count reads the static engine
 * log, so the counts assume it holds only the current host's lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each job from the start, through the example's scene and gestures. xunit waits for every async
/// release handler, so each test waits out the 245 ms of the releases it makes.
/// </summary>
public class JobTests
{
    static void Do(Host host, params string[] gestures)
    {
        foreach (var gesture in gestures)
        {
            // Gesture returns null when the gesture was carried out and a message otherwise (as in
            // "Gas is not shown"), so a gesture on a hidden object fails the test here rather than
            // passing silently.
            Assert.Null(host.Gesture(gesture));
        }
    }

    // From the start, a focused release on each button in turn, each followed by the view switch.
    static Host Open(params string[] buttons)
    {
        var host = new Host();
        foreach (var button in buttons)
        {
            // The wait 0.3 outlasts the 245 ms release handler, so when Open returns, the view of
            // the last button is already in place.
            Do(host, "focus " + button, "release " + button, "wait 0.3");
        }
        return host;
    }

    /// <summary>
    /// activeInHierarchy is used rather than activeSelf, so an object counts as hidden when any of
    /// its parents is hidden.
    /// </summary>
    static bool Shown(Host host, string name) => host.Find(name).activeInHierarchy;

    static int Count(string text) => Engine.Log.Count(line => line.Contains(text));

    [Fact]
    public void StartShowsPracticeModeWhoseButtonsOpenTheirViews()
    {
        var host = Open();
        Assert.Equal("PracticeMode", host.View.name);
        Do(host, "focus DeviceRun", "release DeviceRun", "wait 0.3");
        Assert.Equal("DeviceRun", host.View.name);
        Do(host, "focus Return", "release Return", "wait 0.3", "focus DeviceSplit", "release DeviceSplit", "wait 0.3");
        Assert.Equal("DeviceSplit", host.View.name);
    }

    [Theory]
    [InlineData("NormalRun", "NormalRun")]
    [InlineData("Structure", "Structure")]
    [InlineData("Return", "PracticeMode")]
    public void ModeMenuButtonsLeadToTheirViews245MsAfterACountedRelease(string button, string view)
    {
        var host = Open("DeviceRun");
        var unpressed = Count("sound unpress");
        // A release without a focus first is not counted, so there is no unpress sound and no view
        // change even after 0.3 s.
        Do(host, "release " + button, "wait 0.3");
        Assert.Equal("DeviceRun", host.View.name);
        Assert.Equal(unpressed, Count("sound unpress"));

        // This traces the 245 ms threshold: after 0.23 s the old view remains, and after a further
        // 0.02 s (0.25 s in all) the new one is shown.
        Do(host, "focus " + button, "release " + button, "wait 0.23");
        Assert.Equal("DeviceRun", host.View.name);
        Do(host, "wait 0.02");
        Assert.Equal(view, host.View.name);
    }

    [Fact]
    public void NormalRunFlowRunsItsStepsAtTheirTimesAndStopsWhenLeft()
    {
        var host = Open("DeviceRun", "NormalRun");
        Assert.True(Shown(host, "Liquid"));
        Assert.Equal("Gas is not shown", host.Gesture("focus Gas"));
        Assert.False(Shown(host, "LiquidHighLight"));
        // The waits add up: the highlight is shown by 0.5 s and hidden again by 1.0 s.
        Do(host, "wait 0.5");
        Assert.True(Shown(host, "LiquidHighLight"));
        Do(host, "wait 0.5");
        Assert.False(Shown(host, "LiquidHighLight"));
        Assert.False(Shown(host, "shzt_lout"));

        Do(host, "focus Liquid");
        Assert.True(Shown(host, "LiquidSelect") && !Shown(host, "LiquidNoSelect"));
        Do(host, "release Liquid", "wait 0.3");
        Assert.True(Shown(host, "tx6"));
        Assert.Equal(1, Count("tx61 plays animation \"2 1\""));
        Assert.Equal("Liquid is not shown", host.Gesture("release Liquid"));
        // tx7 is checked 2.0 s after the release (0.3 + 1.7), while tx8 is still hidden at that
        // point.
        Do(host, "wait 1.7");
        Assert.True(Shown(host, "tx7"));
        Assert.False(Shown(host, "tx8"));
        Do(host, "wait 8.8");
        Assert.True(Shown(host, "tx9") && Shown(host, "tx10") && Shown(host, "tx11"));
        Assert.False(Shown(host, "Gas"));
        // Gas is hidden at 10.8 s after the release (0.3 + 1.7 + 8.8) and shown by 11.2 s, which
        // brackets its delay.
        Do(host, "wait 0.4");
        Assert.True(Shown(host, "Gas"));

        Do(host, "focus Gas");
        Assert.True(Shown(host, "GasSelect") && !Shown(host, "GasNoSelect"));
        Do(host, "release Gas", "wait 0.3");
        Assert.True(Shown(host, "tx1"));
        Assert.False(Shown(host, "Gas"));
        Do(host, "wait 3");
        Assert.True(Shown(host, "tx2") && Shown(host, "tx3"));
        Assert.False(Shown(host, "tx4"));

        Do(host, "focus Return", "release Return", "wait 0.3");
        Assert.Equal("PracticeMode", host.View.name);
        Assert.True(Shown(host, "shzt_lout") && Shown(host, "shzt_waik_r"));
        Assert.False(Shown(host, "tx1") || Shown(host, "tx6") || Shown(host, "tx11"));
        // 16 s of waiting after leaving adds no log line, so no coroutine or delayed step from the
        // flow still runs or reports.
        var reported = Engine.Log.Count;
        Do(host, "wait 16");
        Assert.Equal(reported, Engine.Log.Count);
    }

    [Fact]
    public void DisassemblyRaisesTheLabelsRunsThePartsAndResetsOnReturn()
    {
        var host = Open("DeviceSplit");
        Assert.Equal(0.54f, host.Find("DRLabel").transform.localPosition.y);
        Assert.Equal(0.18f, host.Find("shzt_bdcLabel").transform.localPosition.y);
        Assert.True(Shown(host, "DRToolTip") && Shown(host, "DRHighLight"));
        Assert.Equal(1, Count("sound DRNarration"));
        Assert.False(Shown(host, "RKToolTip"));
        Do(host, "wait 3");
        Assert.False(Shown(host, "DRHighLight"));
        Assert.True(Shown(host, "RKToolTip") && Shown(host, "RKHighLight"));
        Assert.Equal(1, Count("sound RKNarration"));

        Do(host, "focus Return", "release Return", "wait 0.3");
        // On return, the three labels must be back at the same y, including the two that were
        // raised to 0.54 and 0.18 on entry.
        Assert.All(new[] { "shzt_loutLabel", "DRLabel", "shzt_bdcLabel" }, label => Assert.Equal(0.1205738f, host.Find(label).transform.localPosition.y));
        Assert.Equal(1, Count("sound RKNarration stopped"));
        Assert.False(Shown(host, "DRToolTip") || Shown(host, "RKToolTip") || Shown(host, "RKHighLight"));
        Do(host, "wait 5");
        Assert.False(Shown(host, "BWCToolTip"));

        // Reopening starts the sequence from its first part: DR is shown again and RK is not,
        // because the earlier timer did not carry over.
        Do(host, "focus DeviceSplit", "release DeviceSplit", "wait 0.3");
        Assert.True(Shown(host, "DRToolTip"));
        Assert.False(Shown(host, "RKToolTip"));
    }

    [Fact]
    public void DeviceListShowsTheNamesAndSelectsOnlyTheClickedItem()
    {
        var host = Open("DeviceRun", "Structure");
        var items = host.Root.GetComponentsInChildren<DeviceNameSelectItem>(true);
        Assert.Equal(Scene.DeviceNames, items.Select(item => item.deviceName));
        Assert.Equal(Scene.DeviceNames, host.Root.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true).Select(label => label.text));

        // An item counts as selected when its first child is shown and its second is hidden. The
        // gesture numbers items from 1, so "click DeviceSure 2" selects the middle entry.
        bool[] Selected() => items.Select(item => item.transform.GetChild(0).gameObject.activeSelf && !item.transform.GetChild(1).gameObject.activeSelf).ToArray();
        Assert.Equal(new[] { false, false, false }, Selected());
        Do(host, "click DeviceSure 2");
        Assert.Equal(new[] { false, true, false }, Selected());
        Do(host, "click DeviceSure 3");
        Assert.Equal(new[] { false, false, true }, Selected());
    }

    [Fact]
    public void PressAndCountedReleasePlayTheButtonSounds()
    {
        var host = Open();
        Do(host, "press DeviceRun");
        Assert.Equal(1, Count("sound press"));
        // Touch and untouch act as a press and a counted release, which raises the press sounds to
        // 2 and adds the first unpress.
        Do(host, "touch DeviceRun", "untouch DeviceRun", "wait 0.3");
        Assert.Equal(2, Count("sound press"));
        Assert.Equal(1, Count("sound unpress"));
    }

    [Fact]
    public void AViewShownLeftAndShownAgainReactsOnceToEachButton()
    {
        // The view is shown, left and shown again. Two presses must give two press sounds rather
        // than four, which checks that showing the view again does not add a second listener.
        var host = Open("DeviceRun", "Return", "DeviceRun");
        Do(host, "press NormalRun", "press Structure");
        Assert.Equal(2, Count("sound press"));

        // The same check on the flow: after the flow is left and re-entered, one release must
        // start the animation once.
        host = Open("DeviceRun", "NormalRun", "Return", "DeviceRun", "NormalRun");
        Do(host, "press Liquid", "focus Liquid", "release Liquid", "wait 0.3");
        Assert.Equal(1, Count("sound press"));
        Assert.Equal(1, Count("tx61 plays animation"));
    }
}
