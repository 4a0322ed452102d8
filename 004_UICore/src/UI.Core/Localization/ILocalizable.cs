namespace UI.Core.Localization
{
    /// <summary>
    /// Something shown with a text looked up in the language dictionary by its key, or its unlocalized text.
    /// </summary>
    public interface ILocalizable
    {
        string PropertyId { get; }

        string LocalizationKey { get; }

        string TooltipLocalizationKey { get; }

        string UnlocalizedValue { get; }

        object[] Params { get; }
    }
}
