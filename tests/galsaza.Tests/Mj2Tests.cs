/*
 * Builds a small file from hand-assembled boxes, branded as requested, and checks it through
 * Cmj2_source. The source must find the file's single video track and its one codestream, and must
 * reject a file branded as JP2. Box writes a big-endian 32-bit length that covers its 8-byte
 * header and body, followed by the four-character type. WriteMj2 puts the result in a temporary
 * file, which Cjp2_family_src then opens.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using galsaza;
using Xunit;

public class Mj2Tests
{
    static byte[] Box(string type, params byte[][] parts)
    {
        byte[] body = parts.SelectMany(p => p).ToArray();
        return U32(8 + body.Length).Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
    }

    /// <summary>
    /// U32 and U16 write the most significant byte first, matching the big-endian lengths and
    /// fields of the boxes.
    /// </summary>
    static byte[] U32(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
    static byte[] U16(int v) => new[] { (byte)(v >> 8), (byte)v };
    static byte[] Zeros(int n) => new byte[n];
    static byte[] Ascii(string s) => Encoding.ASCII.GetBytes(s);

    /// <summary>Signature, file type (brand), a movie box with one video track (track 7 of
    /// 352x288 on layer 3, graphics mode 0x24) and a media data box with one codestream.</summary>
    static string WriteMj2(string brand)
    {
        // The zero runs pad the tkhd body so each field the test reads sits at its fixed offset.
        // That places track id 7, layer 3, and the 16.16 fixed-point width and height (352 << 16,
        // 288 << 16) where the reader finds them.
        byte[] tkhd = Box("tkhd", U32(1), Zeros(8), U32(7), Zeros(16), U16(3), Zeros(42), U32(352 << 16), U32(288 << 16));
        byte[] mdia = Box("mdia", Box("hdlr", Zeros(8), Ascii("vide"), Zeros(13)),
            Box("minf", Box("vmhd", U32(1), U16(0x24), Zeros(6))));
        // The ftyp body gives the brand both as the major brand and as the only compatible brand,
        // so changing the argument changes both. The mdat holds one jp2c box with 4 body bytes.
        byte[] file = Box("jP  ", U32(0x0D0A870A)).Concat(Box("ftyp", Ascii(brand), Zeros(4), Ascii(brand)))
            .Concat(Box("moov", Box("mvhd", Zeros(100)), Box("trak", tkhd, mdia)))
            .Concat(Box("mdat", Box("jp2c", U16(0xFF4F), U16(0xFFD9)))).ToArray();
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, file);
        return path;
    }

    [Fact]
    public void VideoTrackOfAnMj2FileIsFoundAndDescribed()
    {
        string path = WriteMj2("mjp2");
        try
        {
            using var src = new Cjp2_family_src();
            src.open(path);
            using var mj2 = new Cmj2_source();
            Assert.False(mj2.exists());
            // open returns 1 for a compatible file. Tracks are enumerated with get_next_track
            // starting from 0, and it returns 0 after the last track.
            Assert.Equal(1, mj2.open(src));
            Assert.True(mj2.exists());
            long track = mj2.get_next_track(0);
            Assert.Equal(7, track);
            Assert.Equal(0, mj2.get_next_track(track));
            Assert.Equal(0x76696465, mj2.get_track_type(track)); // handler 'vide'
            Cmj2_video_source video = mj2.access_video_track(track);
            Assert.Equal(track, video.get_track_idx());
            Assert.Equal(3, video.get_compositing_order());
            Assert.Equal(0x24, video.get_graphics_mode());
            using var box = new Cjp2_input_box();
            Assert.Equal(0, video.get_stream_idx(0));
            // Stream 0 opens into the jp2c box, 8 header bytes plus 4 codestream bytes, and there
            // is no stream 1.
            Assert.Equal(0, video.open_stream(0, box));
            Assert.Equal(12, box.get_box_bytes());
            Assert.False(video.can_open_stream(1));
            // close returns the source to its non-existent state.
            mj2.close();
            Assert.False(mj2.exists());
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void Jp2FileIsIncompatible()
    {
        string path = WriteMj2("jp2 ");
        try
        {
            using var src = new Cjp2_family_src();
            src.open(path);
            using var mj2 = new Cmj2_source();
            // With the second argument true, an incompatible brand makes open return 0 and leaves
            // the source closed; without it, the same file throws.
            Assert.Equal(0, mj2.open(src, true));
            Assert.False(mj2.exists());
            Assert.ThrowsAny<Exception>(() => mj2.open(src));
        }
        finally
        {
            File.Delete(path);
        }
    }
}
