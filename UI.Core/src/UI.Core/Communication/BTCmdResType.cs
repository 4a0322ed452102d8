namespace UI.Core.Communication
{
    /// <summary>
    /// Second field of a BTCMDRES reply: the kind of result.
    /// </summary>
    public enum BTCmdResType
    {
        RES = 0,
        RESPAIR = 1,
        NO_SEC4 = 2,
        YES_SEC4 = 3
    }
}
