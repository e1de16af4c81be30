// Stand-in for the native core's rectangles, points, range sets and JPIP windows (J1, J4, J5).
using System;

public struct miremex_coords
{
    public int y;
    public int x;
}

public struct miremex_dims
{
    public miremex_coords pos;
    public miremex_coords size;
}

public struct miremex_range_set
{
}

public struct miremex_sampled_range
{
    public int from;
}

public struct miremex_metareq
{
    public int box_type;
}

public struct miremex_window
{
}

public struct miremex_window_prefs
{
}

public enum jp2_colour_space
{
    JP2_sRGB_SPACE
}
