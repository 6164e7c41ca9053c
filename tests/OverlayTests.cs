/*
 * Starts the game and reads the debug overlays back from the lines IMGUI lays out, taking texts
 * and colours from Host.GuiLines and pressing controls by label through Host.Gui.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 13-15: the debug overlays, read from what IMGUI lays out.
/// </summary>
public class OverlayTests : GameTest
{
    [Fact]
    public void FpsCounterShowsFramesPerRealSecond()
    {
        Play();

        Host.Wait(1f);

        // After one second the green counter shows 59 or 60, which allows one frame either way.
        Assert.Matches("^label RGBA\\(0, 1, 0, 1\\): (59|60)$", Host.GuiLines[0]);
    }

    [Fact]
    public void LogConsoleListsClearsClosesAndReopensOnError()
    {
        Play();

        Debug.Log("hello");
        Debug.LogWarning("careful");
        Host.Step();
        Assert.Contains("label RGBA(1, 1, 1, 1): hello", Host.GuiLines);
        Assert.Contains("label RGBA(1, 0.92, 0.016, 1): careful", Host.GuiLines);

        Assert.True(Host.Gui("Clear"));
        Host.Step();
        Assert.DoesNotContain(Host.GuiLines, line => line.EndsWith("hello"));

        Assert.True(Host.Gui("Close"));
        Debug.Log("quiet");
        Host.Step();
        // Closing hides the console, and a plain log does not bring it back. Only the error below
        // reopens it, with its message followed by a newline and more text.
        Assert.DoesNotContain("window: Console", Host.GuiLines);

        Debug.LogError("broken");
        Host.Step();
        Assert.Contains("window: Console", Host.GuiLines);
        Assert.Contains(Host.GuiLines, line => line.StartsWith("label RGBA(1, 0, 0, 1): broken\n"));
    }

    [Fact]
    public void LogConsoleCollapsesOnlyRepeatsInARow()
    {
        Play();
        Debug.Log("again");
        Debug.Log("again");
        Debug.Log("other");
        Debug.Log("again");

        Assert.True(Host.Gui("Collapse"));
        Host.Step();

        Assert.Contains("toggle on: Collapse", Host.GuiLines);
        // Collapse merges only neighbouring duplicates: again, again, other, again leaves two
        // lines ending in again.
        Assert.Equal(2, Host.GuiLines.Count(line => line.EndsWith(": again")));
    }

    [Fact]
    public void ShotWritesTicksPngWithTheButtonHiddenForThatFrame()
    {
        Play();

        Assert.True(Host.Gui("Shot"));
        Host.Step();

        // The Shot button is hidden in the frame that writes the PNG, whose name is digits only,
        // and is back within 0.2 s.
        Assert.DoesNotContain("button: Shot", Host.GuiLines);
        string shot = Assert.Single(Directory.GetFiles(m_Save, "*.png"));
        Assert.Matches(@"^\d+\.png$", Path.GetFileName(shot));
        Host.Wait(0.2f);
        Assert.Contains("button: Shot", Host.GuiLines);
    }
}
