// Stand-in for the native core's region compositor (J15).
using System;

public struct miremex_region_compositor
{
}

public struct miremex_compositor_buf
{
}

public struct miremex_overlay_params
{
}

public enum miremex_component_access_mode
{
    MIREMEX_WANT_CODESTREAM_COMPONENTS,
    MIREMEX_WANT_OUTPUT_COMPONENTS
}
