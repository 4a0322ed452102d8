/*
 * A dynamic property for uint values, clamped between a minimum and a maximum.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class UInt32DynamicProperty : NumericDynamicPropertyBase<uint>
    {
        public UInt32DynamicProperty(object value, object increament, object minValue, object maxValue, object fontSize)
            : base(value, increament, minValue, maxValue, fontSize) { }

        /// <summary>
        /// The string fontSize makes this call bind to the object-taking base constructor, so every
        /// argument is converted to uint there.
        /// </summary>
        public UInt32DynamicProperty(uint value,
            uint increament = 1, 
            uint minValue = uint.MinValue,
            uint maxValue = uint.MaxValue, string fontSize = "12")
            : base(value, increament, minValue, maxValue, fontSize) { }
    }
}
