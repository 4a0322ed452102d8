namespace UI.Core.Conventions
{
    /// <summary>
    /// Extended status data group number, sent as the one byte payload of GetExtendedStatusData.
    /// </summary>
    public enum ExtendedStatusDataGroup : byte
    {
    }
}
