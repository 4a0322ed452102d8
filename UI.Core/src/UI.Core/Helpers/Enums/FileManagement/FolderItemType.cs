namespace UI.Core.Helpers.Enums.FileManagement
{
    /// <summary>
    /// No named members, so the only values are bare integers, default 0.
    /// </summary>
    public enum FolderItemType
    {
    }
}
