/*
 * Exercises HiUIManager's window stack through ProbeWindow, which logs every lifecycle callback
 * into one static list so that tests can compare call order. Each test starts from NewManager,
 * which resets frames and the probe state. PopUp windows stack above a full-screen None window,
 * while opening another None window hides the first one and drops the pop-ups.
 */
using System;
using System.Collections.Generic;
using BrivaRix.UIFramework;
using UnityEngine;
using Xunit;

public class ProbeWindow : UIWindowBase
{
    /// <summary>
    /// Shared by all instances and all tests, so NewManager clears it before each test.
    /// </summary>
    public static readonly List<string> Calls = new List<string>();
    /// <summary>
    /// Lets a test run code from inside Closed; NewManager resets it to null.
    /// </summary>
    public static Action OnClosed;

    private void Start() => Calls.Add(name + " Start");
    public override void UIInit(IUIData data) => Calls.Add(name + " UIInit " + (data as ProbeData)?.Text);
    public override void UIInit() => Calls.Add(name + " UIInit()");
    public override void UIDataChanged(IUIData data) => Calls.Add(name + " UIDataChanged " + (data as ProbeData)?.Text);
    public override void UIReActive() => Calls.Add(name + " UIReActive");

    public override void Closed()
    {
        Calls.Add(name + " Closed");
        OnClosed?.Invoke();
    }
}

public class ProbeData : IUIData
{
    public string Text;
}

public class UIFrameworkTests
{
    private static WindowData Window(string path, UIType type, string text = null) =>
        new WindowData { Path = "UIPrefabs/Test/" + path, UIType = type, UIData = new ProbeData { Text = text } };

    private static HiUIManager NewManager()
    {
        FrameRunner.Reset();
        ProbeWindow.Calls.Clear();
        ProbeWindow.OnClosed = null;
        return new GameObject("UIRoot").AddComponent<HiUIManager>();
    }

    [Fact]
    public void ShowInitsBeforeStartAndRefreshReachesOnlyAnOpenWindow()
    {
        HiUIManager manager = NewManager();
        // A Refresh on a window that is not open is expected to do nothing, so "early" never
        // appears in Calls.
        manager.Refresh(Window("Pop", UIType.PopUp, "early"));
        manager.Show(Window("Full", UIType.None, "a"));
        // Start only runs on the next frame, after both UIInit overloads have run.
        FrameRunner.Step();
        manager.Refresh(Window("Full", UIType.None, "b"));

        Assert.Equal(new[] { "Full UIInit a", "Full UIInit()", "Full Start", "Full UIDataChanged b" }, ProbeWindow.Calls);
    }

    [Fact]
    public void CloseTakesTheTopPopUpOnlyAndReactivatesTheWindowBelow()
    {
        HiUIManager manager = NewManager();
        manager.Show(Window("Full", UIType.None));
        manager.Show(Window("Pop", UIType.PopUp));
        // A close from inside Closed finds the window already gone.
        ProbeWindow.OnClosed = () => manager.Close(Window("Pop", UIType.PopUp));
        ProbeWindow.Calls.Clear();

        manager.Close();
        // Only the full-screen window is left here, and the expected calls show that this Close
        // closes nothing.
        manager.Close();

        Assert.Equal(new[] { "Pop Closed", "Full UIReActive" }, ProbeWindow.Calls);
        Assert.Single(manager.OpenWindows);
        Assert.Equal("Full", manager.OpenWindows[0].name);
    }

    [Fact]
    public void FullScreenWindowHidesTheOtherAndClosesPopUpsUntilItCloses()
    {
        HiUIManager manager = NewManager();
        manager.Show(Window("Full", UIType.None));
        manager.Show(Window("Pop", UIType.PopUp));
        manager.Show(Window("Other", UIType.None));

        Assert.Equal(new[] { "Full", "Other" }, manager.OpenWindows.ConvertAll(w => w.name));
        // The earlier full-screen window stays in the list but is deactivated.
        Assert.False(manager.OpenWindows[0].gameObject.activeSelf);

        // Closing Other should reactivate Full and call its UIReActive.
        manager.Close(Window("Other", UIType.None));

        Assert.True(manager.OpenWindows[0].gameObject.activeSelf);
        Assert.Contains("Full UIReActive", ProbeWindow.Calls);
    }
}
