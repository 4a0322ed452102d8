using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Controls
{
    /// <summary>
    /// One choice of a priority switch: its text, and the parameter value it stands for.
    /// </summary>
    public class PrioritySwitchItem : SelectableDynamicPropertyBase<string>
    {
        /// <summary>
        /// Only the shown text is passed here, and the base holds it.
        /// </summary>
        public PrioritySwitchItem(string text)
            : base(text)
        {
        }
    }
}
