using System;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>Test data: small JP2 files (the same bytes ship as examples/jp2info/sample.jp2).</summary>
internal static class Jp2Files
{
    internal static byte[] U32(long v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
    internal static byte[] U16(int v) => new[] { (byte)(v >> 8), (byte)v };

    /// <summary>A box: LBox, TBox, then the parts as contents.</summary>
    internal static byte[] Box(string type, params byte[][] parts)
    {
        byte[] body = parts.SelectMany(p => p).ToArray();
        return U32(8 + body.Length).Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
    }

    /// <summary>A codestream main header (SOC, SIZ, COD) and EOC: one tile, 8-bit components.</summary>
    internal static byte[] Codestream(int width, int height, int components, int layers)
    {
        byte[] siz = new byte[] { 0xFF, 0x51 }.Concat(U16(38 + 3 * components)).Concat(U16(0))
            .Concat(U32(width)).Concat(U32(height)).Concat(U32(0)).Concat(U32(0))
            .Concat(U32(width)).Concat(U32(height)).Concat(U32(0)).Concat(U32(0)).Concat(U16(components))
            .Concat(Enumerable.Repeat(new byte[] { 7, 1, 1 }, components).SelectMany(c => c)).ToArray();
        byte[] cod = new byte[] { 0xFF, 0x52 }.Concat(U16(12)).Concat(new byte[] { 0, 0 }).Concat(U16(layers))
            .Concat(new byte[] { (byte)(components >= 3 ? 1 : 0), 5, 4, 4, 0, 1 }).ToArray();
        return new byte[] { 0xFF, 0x4F }.Concat(siz).Concat(cod).Concat(new byte[] { 0xFF, 0xD9 }).ToArray();
    }

    /// <summary>Signature, file-type, jp2h (ihdr, colr) and jp2c boxes.</summary>
    internal static byte[] SmallJp2(int width = 64, int height = 48, int components = 3, int layers = 2)
    {
        return Box("jP  ", U32(0x0D0A870A))
            .Concat(Box("ftyp", Encoding.ASCII.GetBytes("jp2 "), U32(0), Encoding.ASCII.GetBytes("jp2 ")))
            .Concat(Box("jp2h",
                Box("ihdr", U32(height), U32(width), U16(components), new byte[] { 7, 7, 0, 0 }),
                Box("colr", new byte[] { 1, 0, 0 }, U32(components >= 3 ? 16 : 17))))
            .Concat(Box("jp2c", Codestream(width, height, components, layers))).ToArray();
    }

    /// <summary>Writes bytes to a new temp file; the caller deletes it.</summary>
    internal static string WriteTemp(byte[] bytes)
    {
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, bytes);
        return path;
    }

    internal static string WriteSmallJp2(int width = 64, int height = 48, int components = 3, int layers = 2)
    {
        return WriteTemp(SmallJp2(width, height, components, layers));
    }
}
