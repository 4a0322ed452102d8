namespace UI.Core.Localization
{
    /// <summary>
    /// A tooltip's header and body, as a language file holds them.
    /// </summary>
    public class ToolTipObject
    {
        public string ToolTipHeader { get; set; }

        public string ToolTipBody { get; set; }
    }
}
