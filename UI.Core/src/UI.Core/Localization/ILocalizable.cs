namespace UI.Core.Localization
{
    /// <summary>
    /// Something shown with a text looked up in the language dictionary by its key, or its unlocalized text.
    /// </summary>
    public interface ILocalizable
    {
    }
}
