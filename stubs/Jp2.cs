// Stand-in for the native core's JP2/JPX file, box and source/target objects (J6-J9, J19).
using System;

public struct jp2_family_src
{
}

public struct jp2_threadsafe_family_src
{
}

public struct jp2_family_tgt
{
}

public struct jp2_locator
{
    public long file_pos;
}

public struct jp2_input_box
{
}

public struct jpx_input_box
{
}

public struct jp2_output_box
{
}

public struct jp2_source
{
}

public struct jp2_target
{
}

public struct jpx_source
{
}

public struct jpx_target
{
}

public struct jpx_roi
{
}

public struct jpx_frame_expander
{
    public byte has_non_covering_members;
}

public struct miremex_channel_mapping
{
    public int num_channels;
}

public struct miremex_compressed_source
{
}

public struct miremex_compressed_source_nonnative
{
}

public struct miremex_compressed_target
{
}

public struct miremex_compressed_target_nonnative
{
}

public struct miremex_simple_file_source
{
}

public struct miremex_simple_file_target
{
}

public struct miremex_compressed_video_source
{
}

public struct miremex_compressed_video_target
{
}

public struct miremex_simple_video_source
{
}

public struct miremex_simple_video_target
{
}

public struct jp2_dimensions
{
    public long handle;
}

public struct jp2_palette
{
    public long handle;
}

public struct jp2_channels
{
    public long handle;
}

public struct jp2_resolution
{
    public long handle;
}

public struct jp2_colour
{
    public long handle;
}

public struct jp2_data_references
{
    public long handle;
}

public struct jpx_fragment_list
{
    public long handle;
}

public struct jpx_compatibility
{
    public long handle;
}

public struct jpx_composition
{
    public long handle;
}

public struct jpx_codestream_source
{
    public long handle;
}

public struct jpx_codestream_target
{
    public long handle;
}

public struct jpx_layer_source
{
    public long handle;
}

public struct jpx_layer_target
{
    public long handle;
}

public struct jpx_metanode
{
    public long handle;
}

public struct jpx_meta_manager
{
    public long handle;
}
