namespace UI.Core.Communication
{
    /// <summary>
    /// First field of a BTCMDRES reply: the command group it answers (as in cfg_btcmd).
    /// </summary>
    public enum BTCmd
    {
        SCAN = 0,
        LIST = 1,
        PIN = 2
    }
}
