// Stand-in for the native core's thread groups (J11).
using System;

public struct miremex_thread_entity
{
}

public struct miremex_thread_env
{
}

public struct miremex_worker
{
}

public struct miremex_mutex
{
    public long handle;
}
