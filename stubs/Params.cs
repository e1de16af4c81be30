// Stand-in for the native core's codestream parameter clusters (J12).
using System;

public struct miremex_params
{
}

public struct siz_params
{
}

public struct cod_params
{
}

public struct qcd_params
{
}

public struct rgn_params
{
}

public struct poc_params
{
}

public struct org_params
{
}

public struct mcc_params
{
}

public struct mco_params
{
}

public struct mct_params
{
}

public struct ads_params
{
}

public struct atk_params
{
}

public struct crg_params
{
}

public struct dfs_params
{
}

public struct miremex_output
{
}
