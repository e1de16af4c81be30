// The native halves of classes that managed code may derive from: each delegator is the native
// object that the core calls, holding a GC handle to the managed object that answers for it.

/// <summary>A GC handle stored as a raw 64-bit value.</summary>
public struct GcHandleSlot
{
    internal long handle;
}

public struct MessageSlot
{
    internal long handle;
}

public struct RegionCompositorSlot
{
    internal long handle;
}

public struct CacheSlot
{
    internal long handle;
}

public struct ClientNotifierSlot
{
    internal long handle;
}

public struct CompressedSourceSlot
{
    internal long handle;
}

public struct CompressedTargetSlot
{
    internal long handle;
}

public struct _aux_delegator__miremex_message
{
    public miremex_message native;
    public MessageSlot slot;
}

public struct _aux_delegator__miremex_thread_safe_message
{
    public miremex_thread_safe_message native;
    public GcHandleSlot slot;
}

public struct _aux_delegator__miremex_region_compositor
{
    public miremex_region_compositor native;
    public RegionCompositorSlot slot;
}

public struct _aux_delegator__miremex_cache
{
    public miremex_cache native;
    public CacheSlot slot;
}

public struct _aux_delegator__miremex_client_notifier
{
    public miremex_client_notifier native;
    public ClientNotifierSlot slot;
}

public struct _aux_delegator__miremex_compressed_source_nonnative
{
    public miremex_compressed_source_nonnative native;
    public CompressedSourceSlot slot;
}

public struct _aux_delegator__miremex_compressed_target_nonnative
{
    public miremex_compressed_target_nonnative native;
    public CompressedTargetSlot slot;
}
