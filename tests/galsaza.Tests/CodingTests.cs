/*
 * Checks free helper functions, C file seeking, line buffers with an uninitialised colour
 * converter, and that coding engines that were never started report failure and survive repeated
 * Dispose.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using galsaza;
using Xunit;

public class CodingTests
{
    /// <summary>
    /// libc's fopen and ftell let the test open a C FILE and read back its position, which ties the
    /// test to platforms where a library loads under that name.
    /// </summary>
    [DllImport("libc")] static extern IntPtr fopen(string path, string mode);
    [DllImport("libc")] static extern long ftell(IntPtr fp);
    [DllImport("libc")] static extern int fclose(IntPtr fp);

    [Fact]
    public void GlobalHelpers()
    {
        Assert.True(Ckdu_global_funcs.jp2_is_superbox(0x6a703268));   // jp2h
        Assert.False(Ckdu_global_funcs.jp2_is_superbox(0x69686472));  // ihdr
        Assert.NotEmpty(Ckdu_global_funcs.miremex_get_core_version());
        Assert.Equal(Environment.ProcessorCount, Ckdu_global_funcs.miremex_get_num_processors());
        // The ceiling and floor of -7/2 = -3.5 differ by one, giving -3 and -4; the long forms
        // give 4 and 3 for 7/2.
        Assert.Equal(-3, Ckdu_global_funcs.ceil_ratio(-7, 2));
        Assert.Equal(-4, Ckdu_global_funcs.floor_ratio(-7, 2));
        Assert.Equal(4, Ckdu_global_funcs.long_ceil_ratio(7, 2));
        Assert.Equal(3, Ckdu_global_funcs.long_floor_ratio(7, 2));
    }

    [Fact]
    public void FseekMovesCFileAndRejectsBadOrigin()
    {
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, new byte[32]);
        IntPtr fp = fopen(path, "rb");
        try
        {
            // Origins 0 and 1 are C's SEEK_SET and SEEK_CUR: the first call seeks to 5, and the
            // second moves 3 further to 8.
            Assert.Equal(0, Ckdu_global_funcs.miremex_fseek(fp, 5, 0));
            Assert.Equal(5, ftell(fp));
            Assert.Equal(0, Ckdu_global_funcs.miremex_fseek(fp, 3, 1));
            Assert.Equal(8, ftell(fp));
            // An origin outside C's set gives -1 and must leave the position at 8.
            Assert.Equal(-1, Ckdu_global_funcs.miremex_fseek(fp, 0, 7));
            Assert.Equal(8, ftell(fp));
        }
        finally
        {
            fclose(fp);
            File.Delete(path);
        }
    }

    [Fact]
    public void LineBuffersAndColourConverter()
    {
        Ckdu_line_buf[] bufs = { new Ckdu_line_buf(), new Ckdu_line_buf(), new Ckdu_line_buf() };
        foreach (Ckdu_line_buf b in bufs)
        {
            // pre_create then create sizes each buffer to 16 samples, which get_width reports.
            b.pre_create(null, 16, false, false);
            b.create();
        }
        Assert.Equal(16, bufs[0].get_width());
        Ckdu_global_funcs.miremex_convert_rgb_to_ycc(bufs[0], bufs[1], bufs[2]);
        Ckdu_global_funcs.miremex_convert_ycc_to_rgb(bufs[0], bufs[1], bufs[2]);

        using (Cjp2_colour_converter cc = new Cjp2_colour_converter())
        {
            // A converter that was never initialised does not exist, so every conversion it is
            // asked for returns false.
            Assert.False(cc.exists());
            Assert.False(cc.convert_rgb(bufs[0], bufs[1], bufs[2]));
            Assert.False(cc.get_wide_gamut() || cc.is_approximate() || cc.is_non_trivial());
            cc.clear();
            Assert.False(cc.exists());
            Assert.False(cc.convert_lum(bufs[0]));
        }
        foreach (Ckdu_line_buf b in bufs)
            b.Dispose();
    }

    [Fact]
    public void EnginesNeverStartedFinishFalse()
    {
        Ckdu_stripe_compressor sc = new Ckdu_stripe_compressor();
        Ckdu_stripe_decompressor sd = new Ckdu_stripe_decompressor();
        Ckdu_region_decompressor rd = new Ckdu_region_decompressor();
        Assert.False(sc.finish());
        Assert.False(sd.finish());
        Assert.False(rd.finish());
        // Each engine is disposed twice to check that a second Dispose is harmless.
        sc.Dispose(); sc.Dispose();
        sd.Dispose(); sd.Dispose();
        rd.Dispose(); rd.Dispose();

        using (Ckdu_encoder enc = new Ckdu_encoder())
        using (Ckdu_decoder dec = new Ckdu_decoder())
        using (Ckdu_analysis an = new Ckdu_analysis())
        using (Ckdu_synthesis syn = new Ckdu_synthesis())
        {
            Assert.False(enc.exists() || dec.exists() || an.exists() || syn.exists());
        }
        new Ckdu_block_encoder().Dispose();
        new Ckdu_block_decoder().Dispose();
    }
}
