/*
 * A dynamic property for long values, clamped between a minimum and a maximum.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class Int64DynamicProperty : NumericDynamicPropertyBase<long>
    {
        public Int64DynamicProperty(object value, object increament, object minValue, object maxValue, object fontSize)
            : base(value, increament, minValue, maxValue, fontSize) { }

        /// <summary>
        /// The string fontSize makes this call bind to the object-taking base constructor, so every
        /// argument is converted to long there.
        /// </summary>
        public Int64DynamicProperty(long value,
            long increament = 1L,
            long minValue = long.MinValue,
            long maxValue = long.MaxValue,
            string fontSize = "12")
            : base(value, increament, minValue, maxValue, fontSize) { }
    }
}
