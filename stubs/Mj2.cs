// Stand-in for the native core's MJ2 (Motion JPEG 2000) tracks (J10).
using System;

public struct mj2_source
{
    public long handle;
}

public struct mj2_target
{
    public long handle;
}

public struct mj2_video_source
{
}

public struct mj2_video_target
{
}

public enum miremex_field_order
{
    MIREMEX_FIELDS_NONE,
    MIREMEX_FIELDS_TOP_FIRST,
    MIREMEX_FIELDS_TOP_SECOND,
    MIREMEX_FIELDS_UNKNOWN
}
