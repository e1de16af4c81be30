/*
 * Checks that a Ckdu_serve hands back the window it was given, and that an empty Ckdu_servex
 * reports no codestream ranges or regions of interest.
 */
using System;
using galsaza;
using Xunit;

public class ServeTests
{
    [Fact]
    public void ServerKeepsItsWindowAndAnEmptyTargetHasNoRangesOrRegions()
    {
        using var target = new Ckdu_servex();
        var serve = new Ckdu_serve();
        serve.initialize(target, 4096, 8);
        using var w = new Ckdu_window();
        w.resolution.y = 480;
        w.region.access_pos().y = 16;
        serve.set_window(w);
        using var back = new Ckdu_window();
        Assert.True(serve.get_window(back));
        Assert.True(back.equals(w));
        // n starts at 7 so the test can show that get_codestream_ranges writes 0 through the ref
        // while returning IntPtr.Zero.
        int n = 7;
        Assert.Equal(IntPtr.Zero, target.get_codestream_ranges(ref n));
        Assert.Equal(0, n);
        Assert.Equal(0, target.find_roi(0, "face"));
        target.trim_resources();
        target.close();
        serve.destroy();
        // Dispose runs twice after destroy, so repeating it must not throw.
        serve.Dispose();
        serve.Dispose();
    }
}
