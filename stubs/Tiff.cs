// Stand-in for the native core's TIFF directories (J18).
using System;

public struct miremex_tiffdir
{
    public byte is_open;
}
