/*
 * Reads, builds and writes TIFF directories with Ckdu_tiffdir. Read writes the fixed free box to a
 * temporary file, opens it through an input box and parses the directory. The tests keep the
 * returned source and box open while the directory is in use and dispose them only at the end. A
 * directory written into an output box grows that box by the header length plus get_dirlength.
 */
using System;
using System.IO;
using galsaza;
using Xunit;

public class TiffTests
{
    // Tag types: tag number in the upper 16 bits, TIFF field type in the lower 16.
    const long Width = 0x01000003, Height = 0x01010004, Software = 0x01310002;

    // A 'free' box holding a big-endian classic TIFF: ImageWidth SHORT 64 and Software ASCII
    // "galsa" (6 bytes, so stored after the directory).
    static readonly byte[] TiffFile =
    {
        0, 0, 0, 52, (byte)'f', (byte)'r', (byte)'e', (byte)'e',
        (byte)'M', (byte)'M', 0, 42, 0, 0, 0, 8,
        0, 2,
        1, 0, 0, 3, 0, 0, 0, 1, 0, 64, 0, 0,
        1, 0x31, 0, 2, 0, 0, 0, 6, 0, 0, 0, 38,
        0, 0, 0, 0,
        (byte)'g', (byte)'a', (byte)'l', (byte)'s', (byte)'a', 0,
    };

    static Ckdu_tiffdir Read(string path, out Cjp2_family_src src, out Cjp2_input_box box)
    {
        File.WriteAllBytes(path, TiffFile);
        src = new Cjp2_family_src();
        src.open(path);
        box = new Cjp2_input_box();
        Assert.True(box.open(src));
        var dir = new Ckdu_tiffdir();
        Assert.True(dir.opendir(box));
        return dir;
    }

    [Fact]
    public void DirectoryTagsAreReadCopiedAndWrittenAsTiffLaysThemOut()
    {
        string path = Path.GetTempFileName();
        try
        {
            using var read = Read(path, out var src, out var inbox);
            // open_tag gives 1 for the single SHORT width value, whose field is 2 bytes long, and
            // the Software string takes 6 bytes.
            Assert.Equal(1, read.open_tag(Width));
            Assert.Equal(2, read.get_fieldlength(Width));
            Assert.Equal(6, read.get_taglength(Software));

            using var dir = new Ckdu_tiffdir();
            Assert.False(dir.exists());
            // An empty classic directory is 6 bytes: a 2-byte entry count and a 4-byte next
            // offset. Each entry adds 12, so one tag makes 18.
            dir.init(true);
            Assert.True(dir.exists());
            Assert.Equal(6, dir.get_dirlength());
            dir.create_tag(Height);
            Assert.Equal(18, dir.get_dirlength());
            Assert.True(dir.delete_tag(Height));
            // Copying Software adds a 12-byte entry plus 6 data bytes that do not fit in the
            // 4-byte value field, for a total of 6 + 12 + 6 = 24.
            dir.copy_tag(read, Software);
            Assert.Equal(6, dir.get_taglength(Software));
            Assert.Equal(6 + 12 + 6, dir.get_dirlength());

            using var tgt = new Cjp2_family_tgt();
            tgt.open(0L);
            using var box = new Cjp2_output_box();
            box.open(tgt, 0x66726565L);
            long before = box.get_box_length();
            // write_header writes the 8-byte classic header for the given offset and returns its
            // length.
            Assert.Equal(8, dir.write_header(box, 8));
            Assert.True(dir.writedir(box, 8));
            Assert.Equal(before + 8 + dir.get_dirlength(), box.get_box_length());

            using var plain = new Cjp2_family_src();
            string jp2 = Jp2Files.WriteSmallJp2();
            try
            {
                plain.open(jp2);
                using var sig = new Cjp2_input_box();
                Assert.True(sig.open(plain));
                using var none = new Ckdu_tiffdir();
                // The first box of a JP2 file is not a TIFF, so opendir fails on it.
                Assert.False(none.opendir(sig));
            }
            finally { File.Delete(jp2); }

            dir.close();
            Assert.False(dir.exists());
            inbox.Dispose();
            src.Dispose();
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void BigTiffEntriesAreWiderAndHoldEightBytesInPlace()
    {
        string path = Path.GetTempFileName();
        try
        {
            using var read = Read(path, out var src, out var inbox);
            using var dir = new Ckdu_tiffdir();
            // A BigTIFF directory has an 8-byte count, an 8-byte next offset and 20-byte entries.
            // That gives 16 empty and 36 with one tag, and 56 after copying a 6-byte string that
            // fits in the 8-byte value field.
            dir.init(false, true);
            Assert.Equal(16, dir.get_dirlength());
            dir.create_tag(Width);
            Assert.Equal(36, dir.get_dirlength());
            dir.copy_tag(read, Software);
            Assert.Equal(56, dir.get_dirlength());
            using var tgt = new Cjp2_family_tgt();
            tgt.open(0L);
            using var box = new Cjp2_output_box();
            box.open(tgt, 0x66726565L);
            long before = box.get_box_length();
            // The BigTIFF header is 16 bytes, so the box grows by 16 + 56.
            Assert.Equal(16, dir.write_header(box, 16));
            Assert.True(dir.writedir(box, 16));
            Assert.Equal(before + 16 + 56, box.get_box_length());
            inbox.Dispose();
            src.Dispose();
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void AbsentTagIsNotDeletedOpenedOrCopied()
    {
        using var dir = new Ckdu_tiffdir();
        using var other = new Ckdu_tiffdir();
        dir.init(true);
        other.init(true);
        // For an absent tag, delete_tag fails, open_tag returns -1 and the length is 0; copying it
        // leaves the directory at its empty 6 bytes.
        Assert.False(dir.delete_tag(Width));
        Assert.Equal(-1, dir.open_tag(Width));
        Assert.Equal(0, dir.get_taglength(Width));
        dir.copy_tag(other, Width);
        Assert.Equal(6, dir.get_dirlength());
        using var big_endian = new Ckdu_tiffdir();
        big_endian.init(false);
        // A low 16 bits of 0 names no field type, so create_tag rejects the tag.
        Assert.Throws<ArgumentException>(() => big_endian.create_tag(0x01000000));
    }
}
