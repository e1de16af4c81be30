/*
 * Checks JP2 family reading and writing against files built by Jp2Files. A family source opens a
 * file, and input boxes and a Cjp2_source then walk its boxes and header. Output boxes count bytes
 * as they are written into nested boxes and targets, and managed compressed sources and targets
 * see every read and write. Each file-based test deletes its temporary file in finally, so a
 * failed assertion leaves nothing behind. Order matters: a box or source must be opened on an
 * opened family before its header or scope is asked for.
 */
using System;
using System.IO;
using galsaza;
using Xunit;

public class Jp2Tests
{
    [Fact]
    public void ReadsBoxesAndHeaderOfJp2File()
    {
        string path = Jp2Files.WriteSmallJp2();
        try
        {
            using Cjp2_family_src family = new Cjp2_family_src();
            family.open(path);
            Assert.True(family.is_top_level_complete());
            using Cjp2_locator locator = new Cjp2_locator();
            // A new locator is null, so opening with it reads the first box of the file, whose
            // total length is 12 bytes.
            Assert.True(locator.is_null());
            using Cjp2_input_box box = new Cjp2_input_box();
            Assert.True(box.open(family, locator));
            Assert.Equal(12, box.get_box_bytes());
            Assert.True(box.is_complete());
            // set_codestream_scope(0) moves the box onto codestream 0. Its length is the
            // codestream bytes plus an 8-byte header, and the file holds no codestream 1.
            Assert.True(box.set_codestream_scope(0));
            Assert.Equal(Jp2Files.Codestream(64, 48, 3, 2).Length + 8, box.get_box_bytes());
            Assert.False(box.set_codestream_scope(1));
            using Cjp2_source source = new Cjp2_source();
            Assert.True(source.open(family));
            Assert.True(source.read_header());
            Assert.Equal(box.get_box_bytes(), source.get_box_bytes());
            // A second read_header call also succeeds and reports the same box length, so
            // repeating it does not move the source.
            Assert.True(source.read_header());
            Assert.Equal(box.get_box_bytes(), source.get_box_bytes());
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void RejectsMissingAndNonJp2Files()
    {
        using Cjp2_family_src family = new Cjp2_family_src();
        // Opening a file that does not exist throws an IOException subtype. A bare codestream with
        // no JP2 boxes still opens, but it is not top-level complete, and a Cjp2_source refuses
        // it.
        Assert.ThrowsAny<IOException>(() => family.open(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jp2")));
        string path = Jp2Files.WriteTemp(Jp2Files.Codestream(8, 8, 1, 1));
        try
        {
            family.open(path);
            Assert.False(family.is_top_level_complete());
            using Cjp2_source source = new Cjp2_source();
            Assert.False(source.open(family));
            Assert.False(source.read_header());
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void ChannelMappingFollowsImageHeader()
    {
        string path = Jp2Files.WriteSmallJp2(components: 3);
        try
        {
            using Cjp2_family_src family = new Cjp2_family_src();
            family.open(path);
            using Cjp2_source source = new Cjp2_source();
            source.open(family);
            using Ckdu_channel_mapping mapping = new Ckdu_channel_mapping();
            // configure fails before read_header because the channel count comes from the image
            // header. Afterwards it yields the 3 components the file was written with, and clear
            // resets the count to 0.
            Assert.False(mapping.configure(source, false));
            Assert.True(source.read_header());
            Assert.True(mapping.configure(source, false));
            Assert.Equal(3, mapping.num_channels);
            mapping.clear();
            Assert.Equal(0, mapping.num_channels);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void OutputBoxesCountWhatIsWritten()
    {
        using Cjp2_family_tgt tgt = new Cjp2_family_tgt();
        tgt.open(0L);
        using Cjp2_output_box outer = new Cjp2_output_box();
        outer.open(tgt, 0x6A703268);
        // The short adds 2 body bytes and the int adds 4, so with the 8-byte header the box is 8 +
        // 2 + 4 = 14 bytes.
        Assert.True(outer.write((short)-1));
        Assert.True(outer.write(7));
        Assert.Equal(8, outer.get_header_length());
        Assert.Equal(14, outer.get_box_length());
        using Cjp2_output_box inner = new Cjp2_output_box();
        // The inner box reports 12 bytes including its 8-byte header. open_next ends it, adding
        // those 12 to the outer's 14 for a total of 26, and starts a sibling of the given type.
        inner.open(outer, 0x69686472);
        inner.write(0x1_0000_0002L);
        Assert.Equal(12, inner.get_box_length());
        inner.open_next(0x636F6C72);
        Assert.Equal(26, outer.get_box_length());
        using Cjp2_target target = new Cjp2_target();
        target.open(outer, 0);
        target.write_header();
        // signature (12), file-type (20) and header (8 + ihdr 22 + colr 15) boxes
        Assert.Equal(26 + 12 + 20 + 45, outer.get_box_length());
        // open_codestream starts a codestream box inside the outer one; writing one int makes it
        // 12 bytes, and the outer box counts them too.
        target.open_codestream();
        Assert.True(target.write(0));
        Assert.Equal(12, target.get_box_length());
        Assert.Equal(26 + 12 + 20 + 45 + 12, outer.get_box_length());
    }

    [Fact]
    public void NewJpxObjectsAreEmpty()
    {
        using Cjpx_source source = new Cjpx_source();
        // A fresh Cjpx_source has no ultimate source, no layer codestreams and -1 for any
        // codestream id; a fresh Cjpx_target returns null from both header and metadata writers.
        Assert.Null(source.get_ultimate_src());
        Assert.Equal(0, source.get_num_layer_codestreams(0));
        Assert.Equal(-1, source.get_layer_codestream_id(0, 0));
        using Cjpx_target target = new Cjpx_target();
        Assert.Null(target.write_headers());
        Assert.Null(target.write_metadata());
    }

    /// <summary>
    /// Adds up the byte counts the core reports through post_write and accepts every write by
    /// returning true.
    /// </summary>
    class CountingTarget : Ckdu_compressed_target_nonnative
    {
        internal long written;
        public override bool post_write(int num_bytes) { written += num_bytes; return true; }
    }

    /// <summary>
    /// Adds up each requested byte count and reports all of it as read.
    /// </summary>
    class CountingSource : Ckdu_compressed_source_nonnative
    {
        internal long asked;
        public override int post_read(int num_bytes) { asked += num_bytes; return num_bytes; }
    }

    [Fact]
    public void CoreWritesAndReadsThroughManagedObjectsAndInputBoxes()
    {
        using var managed = new CountingTarget();
        using var tgt = new Cjp2_family_tgt();
        // Through the managed target, all 12 + 20 + 45 bytes that write_header produces arrive via
        // post_write.
        tgt.open(managed);
        using var target = new Cjp2_target();
        target.open(tgt, 0);
        target.write_header();
        Assert.Equal(12 + 20 + 45, managed.written);
        using var source = new CountingSource();
        using var dir = new Ckdu_tiffdir();
        Assert.False(dir.opendir(source)); // only counts cross: the header reads as zero bytes
        // opendir asks for 8 header bytes. The region compositor then asks for 2 more, so the
        // count is cumulative over one source.
        Assert.Equal(8, source.asked);
        using var comp = new Ckdu_region_compositor();
        comp.create(source);
        Assert.True(comp.waiting_for_stream_headers()); // no SOC among zero bytes
        Assert.Equal(8 + 2, source.asked);
        using var refusing = new Ckdu_compressed_target_nonnative();
        // A target with no post_write override refuses writes, and write_header reports that as an
        // IOException.
        Assert.Throws<IOException>(() => dir.write_header(refusing, 8));

        string path = Jp2Files.WriteSmallJp2();
        try
        {
            using var family = new Cjp2_family_src();
            family.open(path);
            using var box = new Cjp2_input_box();
            // Opening with no locator starts at position 0, and seek(2) moves within the box to
            // where get_pos then reports it.
            Assert.True(box.open(family));
            Assert.Equal(0, box.get_pos());
            Assert.True(box.seek(2));
            Assert.Equal(2, box.get_pos());
        }
        finally
        {
            File.Delete(path);
        }
    }
}
