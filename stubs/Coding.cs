// Stand-in for the native core's line buffers, colour transforms and coding engines (J2, J3, J14).
using System;

public struct miremex_line_buf
{
    public int width;
}

public struct jp2_colour_converter
{
    public long handle;
}

public struct miremex_stripe_compressor
{
}

public struct miremex_stripe_decompressor
{
}

public struct miremex_region_decompressor
{
}

public struct miremex_push_ifc
{
    public long handle;
}

public struct miremex_pull_ifc
{
    public long handle;
}

public struct miremex_encoder
{
    public long handle;
}

public struct miremex_decoder
{
    public long handle;
}

public struct miremex_analysis
{
    public long handle;
}

public struct miremex_synthesis
{
    public long handle;
}

public struct miremex_multi_analysis
{
    public long handle;
}

public struct miremex_multi_synthesis
{
    public long handle;
}

public struct miremex_block
{
}

public struct miremex_block_encoder
{
}

public struct miremex_block_decoder
{
}

public struct miremex_sample_allocator
{
}

public struct miremex_codestream
{
    public long handle;
}

public struct miremex_codestream_comment
{
    public long handle;
}

public struct miremex_tile
{
    public long handle;
}

public struct miremex_tile_comp
{
    public long handle;
}

public struct miremex_resolution
{
    public long handle;
}

public struct miremex_node
{
    public long handle;
}

public struct miremex_subband
{
    public long handle;
}

public struct miremex_precinct
{
    public long handle;
}

public struct miremex_roi_image
{
}

public struct miremex_roi_node
{
}

/// <summary>The C library's FILE.</summary>
public struct _iobuf
{
}
