// Stand-in for the native core's JPIP server objects (J17).
using System;

public struct miremex_serve
{
    public long handle;
}

public struct miremex_serve_target
{
}

public struct miremex_servex
{
}
