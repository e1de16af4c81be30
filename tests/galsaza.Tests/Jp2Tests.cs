using System;
using System.IO;
using galsaza;
using Xunit;

public class Jp2Tests
{
    [Fact]
    public void J6_ReadsBoxesAndHeaderOfJp2File()
    {
        string path = Jp2Files.WriteSmallJp2();
        try
        {
            using Cjp2_family_src family = new Cjp2_family_src();
            family.open(path);
            Assert.True(family.is_top_level_complete());
            using Cjp2_locator locator = new Cjp2_locator();
            Assert.True(locator.is_null());
            using Cjp2_input_box box = new Cjp2_input_box();
            Assert.True(box.open(family, locator));
            Assert.Equal(12, box.get_box_bytes());
            Assert.True(box.is_complete());
            Assert.True(box.set_codestream_scope(0));
            Assert.Equal(Jp2Files.Codestream(64, 48, 3, 2).Length + 8, box.get_box_bytes());
            Assert.False(box.set_codestream_scope(1));
            using Cjp2_source source = new Cjp2_source();
            Assert.True(source.open(family));
            Assert.True(source.read_header());
            Assert.Equal(box.get_box_bytes(), source.get_box_bytes());
            Assert.True(source.read_header());
            Assert.Equal(box.get_box_bytes(), source.get_box_bytes());
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void J6_RejectsMissingAndNonJp2Files()
    {
        using Cjp2_family_src family = new Cjp2_family_src();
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
    public void J9_ChannelMappingFollowsImageHeader()
    {
        string path = Jp2Files.WriteSmallJp2(components: 3);
        try
        {
            using Cjp2_family_src family = new Cjp2_family_src();
            family.open(path);
            using Cjp2_source source = new Cjp2_source();
            source.open(family);
            using Ckdu_channel_mapping mapping = new Ckdu_channel_mapping();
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
    public void J7_OutputBoxesCountWhatIsWritten()
    {
        using Cjp2_family_tgt tgt = new Cjp2_family_tgt();
        tgt.open(0L);
        using Cjp2_output_box outer = new Cjp2_output_box();
        outer.open(tgt, 0x6A703268);
        Assert.True(outer.write((short)-1));
        Assert.True(outer.write(7));
        Assert.Equal(8, outer.get_header_length());
        Assert.Equal(14, outer.get_box_length());
        using Cjp2_output_box inner = new Cjp2_output_box();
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
        target.open_codestream();
        Assert.True(target.write(0));
        Assert.Equal(12, target.get_box_length());
        Assert.Equal(26 + 12 + 20 + 45 + 12, outer.get_box_length());
    }

    [Fact]
    public void J8_NewJpxObjectsAreEmpty()
    {
        using Cjpx_source source = new Cjpx_source();
        Assert.Null(source.get_ultimate_src());
        Assert.Equal(0, source.get_num_layer_codestreams(0));
        Assert.Equal(-1, source.get_layer_codestream_id(0, 0));
        using Cjpx_target target = new Cjpx_target();
        Assert.Null(target.write_headers());
        Assert.Null(target.write_metadata());
    }

    class PositionedSource : Ckdu_compressed_source_nonnative
    {
        public override long get_pos() => 42;
    }

    class RewritingTarget : Ckdu_compressed_target_nonnative
    {
        public override bool start_rewrite(long backtrack) => backtrack <= 10;
    }

    [Fact]
    public void J19_ManagedOverridesAnswerForTheBase()
    {
        using Ckdu_compressed_source source = new PositionedSource();
        Assert.Equal(42, source.get_pos());
        Assert.Equal(0, source.get_capabilities());
        using Ckdu_compressed_target target = new RewritingTarget();
        Assert.True(target.start_rewrite(5));
        Assert.False(target.end_rewrite());
    }
}
