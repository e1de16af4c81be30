// Stand-in for the native core's TIFF directories: real. A directory is classic TIFF or
// BigTIFF, little- or big-endian; its tags are kept in tag order and the header and directory
// are written to a compressed target and read from a compressed source as TIFF lays them out.
// A tag type carries the tag number in its upper 16 bits and the TIFF field type in its lower 16.
using System;
using System.Collections.Generic;
using System.IO;

public struct miremex_tiffdir
{
    public byte is_open;
    public byte littlendian;
    public byte bigtiff;
}

/// <summary>The tags of a directory, in tag order; each tag's data is kept little-endian.</summary>
internal sealed class TiffDirState
{
    internal readonly List<(uint type, byte[] data)> tags = new List<(uint, byte[])>();

    internal int Find(uint type)
    {
        return tags.FindIndex(t => t.type == type);
    }

    internal void Put(uint type, byte[] data)
    {
        int at = Find(type);
        if (at >= 0)
            tags.RemoveAt(at);
        at = tags.FindIndex(t => t.type > type);
        tags.Insert(at < 0 ? tags.Count : at, (type, data));
    }

    /// <summary>Bytes of one field of the type: BYTE, ASCII, SBYTE, UNDEFINED 1; SHORT, SSHORT 2;
    /// LONG, SLONG, FLOAT, IFD 4; RATIONAL, SRATIONAL, DOUBLE, LONG8, SLONG8, IFD8 8.</summary>
    internal static int FieldLength(uint type)
    {
        switch (type & 0xFFFF)
        {
            case 1: case 2: case 6: case 7: return 1;
            case 3: case 8: return 2;
            case 4: case 9: case 11: case 13: return 4;
            case 5: case 10: case 12: case 16: case 17: case 18: return 8;
            default: return 0;
        }
    }

    /// <summary>The data in the other byte order when little is false (rationals swap as two
    /// 32-bit halves).</summary>
    internal static byte[] Order(byte[] data, uint type, bool little)
    {
        byte[] d = (byte[])data.Clone();
        int unit = ((type & 0xFFFF) == 5 || (type & 0xFFFF) == 10) ? 4 : FieldLength(type);
        if (!little)
            for (int i = 0; i + unit <= d.Length; i += unit)
                Array.Reverse(d, i, unit);
        return d;
    }

    internal static void Set(byte[] b, long at, ulong v, int n, bool little)
    {
        for (int i = 0; i < n; i++, v >>= 8)
            b[at + (little ? i : n - 1 - i)] = (byte)v;
    }

    internal static long Check(byte[] b, long at, long n)
    {
        if (at < 0 || n < 0 || at + n > b.Length)
            throw new InvalidDataException("TIFF directory runs past the end of its source");
        return at;
    }

    internal static ulong Get(byte[] b, long at, int n, bool little)
    {
        Check(b, at, n);
        ulong v = 0;
        for (int i = 0; i < n; i++)
            v = (v << 8) | b[at + (little ? n - 1 - i : i)];
        return v;
    }
}

partial class Module1
{
    unsafe internal static miremex_tiffdir* TiffdirConstruct(miremex_tiffdir* d)
    {
        return d;
    }

    unsafe internal static void TiffdirInit(miremex_tiffdir* d, bool littlendian, bool bigtiff)
    {
        CloseTiffDir(d);
        NativeHeap.SetState(d, new TiffDirState());
        d->littlendian = (byte)(littlendian ? 1 : 0);
        d->bigtiff = (byte)(bigtiff ? 1 : 0);
        d->is_open = 1;
    }

    unsafe internal static void TiffdirClose(miremex_tiffdir* d)
    {
        CloseTiffDir(d);
    }

    unsafe internal static void CloseTiffDir(miremex_tiffdir* d)
    {
        NativeHeap.Drop(d);
        *d = default(miremex_tiffdir);
    }

    unsafe static TiffDirState TiffTags(miremex_tiffdir* d)
    {
        return NativeHeap.State<TiffDirState>(d);
    }

    /// <summary>Reads the header at the source's position (its first 8 bytes before the rest),
    /// then the first directory it names.</summary>
    unsafe internal static bool TiffdirOpendir(miremex_tiffdir* d, miremex_compressed_source* src)
    {
        CompressedSourceState s = NativeHeap.Find<CompressedSourceState>(src);
        if (s == null)
            return false;
        MemoryStream all = new MemoryStream();
        byte[] buf = new byte[4096];
        int n = s.Read(buf, 0, 8);
        if (n < 8 || buf[0] != buf[1] || (buf[0] != 'I' && buf[0] != 'M'))
            return false;
        do
            all.Write(buf, 0, n);
        while ((n = s.Read(buf, 0, buf.Length)) > 0);
        byte[] f = all.ToArray();
        bool little = f[0] == 'I';
        ulong magic = TiffDirState.Get(f, 2, 2, little);
        if (magic != 42 && magic != 43)
            return false;
        bool big = magic == 43;
        int off = big ? 8 : 4, count = big ? 8 : 2, entry = big ? 20 : 12;
        long dir = (long)TiffDirState.Get(f, big ? 8 : 4, off, little);
        TiffDirState st = new TiffDirState();
        long num = (long)TiffDirState.Get(f, dir, count, little);
        for (long i = 0, e = dir + count; i < num; i++, e += entry)
        {
            uint type = (uint)(TiffDirState.Get(f, e, 2, little) << 16) | (uint)TiffDirState.Get(f, e + 2, 2, little);
            long size = (long)TiffDirState.Get(f, e + 4, off, little) * TiffDirState.FieldLength(type);
            if (TiffDirState.FieldLength(type) == 0)
                continue;
            long at = size <= off ? e + 4 + off : (long)TiffDirState.Get(f, e + 4 + off, off, little);
            st.Put(type, TiffDirState.Order(f.AsSpan((int)TiffDirState.Check(f, at, size), (int)size).ToArray(), type, little));
        }
        CloseTiffDir(d);
        NativeHeap.SetState(d, st);
        d->littlendian = (byte)(little ? 1 : 0);
        d->bigtiff = (byte)(big ? 1 : 0);
        d->is_open = 1;
        return true;
    }

    unsafe static bool TiffWrite(miremex_compressed_target* tgt, byte[] b)
    {
        CompressedTargetState t = NativeHeap.Find<CompressedTargetState>(tgt);
        return t != null && t.Write(b, 0, b.Length);
    }

    /// <summary>Writes the 8-byte (BigTIFF 16-byte) header naming the directory at dir_offset;
    /// answers the bytes written.</summary>
    unsafe internal static int TiffdirWriteHeader(miremex_tiffdir* d, miremex_compressed_target* tgt, long dir_offset)
    {
        bool little = d->littlendian != 0, big = d->bigtiff != 0;
        byte[] h = new byte[big ? 16 : 8];
        h[0] = h[1] = (byte)(little ? 'I' : 'M');
        TiffDirState.Set(h, 2, big ? 43UL : 42UL, 2, little);
        if (big)
        {
            TiffDirState.Set(h, 4, 8, 2, little);
            TiffDirState.Set(h, 8, (ulong)dir_offset, 8, little);
        }
        else
            TiffDirState.Set(h, 4, (ulong)dir_offset, 4, little);
        return TiffWrite(tgt, h) ? h.Length : 0;
    }

    /// <summary>Writes the directory, which starts at dir_offset in the file, followed by the
    /// tag data too long to sit in its entries.</summary>
    unsafe internal static bool TiffdirWritedir(miremex_tiffdir* d, miremex_compressed_target* tgt, long dir_offset)
    {
        bool little = d->littlendian != 0, big = d->bigtiff != 0;
        int off = big ? 8 : 4, count = big ? 8 : 2, entry = big ? 20 : 12;
        List<(uint type, byte[] data)> tags = TiffTags(d).tags;
        byte[] b = new byte[TiffdirGetDirlength(d)];
        TiffDirState.Set(b, 0, (ulong)tags.Count, count, little);
        long e = count, extra = count + tags.Count * entry + off;
        foreach (var tag in tags)
        {
            byte[] data = TiffDirState.Order(tag.data, tag.type, little);
            int fl = TiffDirState.FieldLength(tag.type);
            TiffDirState.Set(b, e, tag.type >> 16, 2, little);
            TiffDirState.Set(b, e + 2, tag.type & 0xFFFF, 2, little);
            TiffDirState.Set(b, e + 4, (ulong)(fl == 0 ? data.Length : data.Length / fl), off, little);
            if (data.Length <= off)
                data.CopyTo(b, e + 4 + off);
            else
            {
                TiffDirState.Set(b, e + 4 + off, (ulong)(dir_offset + extra), off, little);
                data.CopyTo(b, extra);
                extra += (data.Length + 1) & ~1;
            }
            e += entry;
        }
        return TiffWrite(tgt, b);
    }

    /// <summary>Bytes the directory takes in the file: entry count, entries, next-directory
    /// offset, then each tag's data too long for its entry (padded to a word boundary).</summary>
    unsafe internal static long TiffdirGetDirlength(miremex_tiffdir* d)
    {
        bool big = d->bigtiff != 0;
        List<(uint type, byte[] data)> tags = TiffTags(d).tags;
        long len = big ? 16 + 20L * tags.Count : 6 + 12L * tags.Count;
        foreach (var tag in tags)
            if (tag.data.Length > (big ? 8 : 4))
                len += (tag.data.Length + 1) & ~1;
        return len;
    }

    unsafe internal static long TiffdirGetTaglength(miremex_tiffdir* d, uint tag_type)
    {
        int at = TiffTags(d).Find(tag_type);
        return at < 0 ? 0 : TiffTags(d).tags[at].data.Length;
    }

    unsafe internal static int TiffdirGetFieldlength(miremex_tiffdir* d, uint tag_type)
    {
        return TiffDirState.FieldLength(tag_type);
    }

    unsafe internal static bool TiffdirDeleteTag(miremex_tiffdir* d, uint tag_type)
    {
        int at = TiffTags(d).Find(tag_type);
        if (at >= 0)
            TiffTags(d).tags.RemoveAt(at);
        return at >= 0;
    }

    /// <summary>Answers the tag's number of fields, or -1 when the directory has no such tag.</summary>
    unsafe internal static long TiffdirOpenTag(miremex_tiffdir* d, uint tag_type)
    {
        int at = TiffTags(d).Find(tag_type), fl = TiffDirState.FieldLength(tag_type);
        return at < 0 ? -1 : TiffTags(d).tags[at].data.Length / Math.Max(fl, 1);
    }

    unsafe internal static void TiffdirCreateTag(miremex_tiffdir* d, uint tag_type)
    {
        if (TiffDirState.FieldLength(tag_type) == 0)
            throw new ArgumentException("TIFF tag " + (tag_type >> 16) + ": unknown field type " + (tag_type & 0xFFFF));
        if (TiffTags(d).Find(tag_type) < 0)
            TiffTags(d).Put(tag_type, new byte[0]);
    }

    unsafe internal static void TiffdirCopyTag(miremex_tiffdir* d, miremex_tiffdir* src, uint tag_type)
    {
        int at = TiffTags(src).Find(tag_type);
        if (at >= 0)
            TiffTags(d).Put(tag_type, (byte[])TiffTags(src).tags[at].data.Clone());
    }
}
