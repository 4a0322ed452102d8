namespace UI.Core.Helpers.Enums.FileManagement
{
    public enum FolderItemType
    {
        File,
        Directory
    }
}
