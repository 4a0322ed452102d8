/*
 * A string dynamic property that passes its default and length bounds to
 * StringDynamicPropertyBase.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class StringDynamicProperty : StringDynamicPropertyBase
    {
        /// <summary>
        /// Starts from an empty default, with lengths defaulting to 0 and 160.
        /// </summary>
        public StringDynamicProperty(int maxLength = 160, int minLength = 0)
            : base("", minLength, maxLength) { }

        public StringDynamicProperty(object defaultValue, object minLength, object maxLength)
            : base(defaultValue, minLength, maxLength) { }
    }
}
