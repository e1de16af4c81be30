// Stand-in for the native core's JPIP cache and client (J16).
using System;

public struct miremex_cache
{
}

public struct miremex_client
{
}

public struct miremex_client_translator
{
}

public struct miremex_clientx
{
}

public struct miremex_client_notifier
{
}
