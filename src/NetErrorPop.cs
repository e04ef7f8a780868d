/*
 * Network-error popup that only supplies its own open and close sound paths to BasePop.
 */
using UnityEngine;

public class NetErrorPop : BasePop
{

    protected override string GetCloseSound()
    {
        return "sounds/net_connected";
    }
    protected override string GetOpenSound()
    {
        return "sounds/error_net_error";
    }
}
