namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Numeric property over short, adding only constructors that pass their arguments unchanged to
    /// the base.
    /// </summary>
    public class Int16DynamicProperty : NumericDynamicPropertyBase<short>
    {
        public Int16DynamicProperty(
            object value,
            object increament,
            object minValue,
            object maxValue,
            object fontSize)
            : base(value, increament, minValue, maxValue, fontSize)
        {
        }

        /// <summary>
        /// Defaults cover the whole short range from -32768 to 32767, step by 1, and use font size
        /// "12".
        /// </summary>
        public Int16DynamicProperty(short value, short increament = 1, short minValue = short.MinValue, short maxValue = short.MaxValue, string fontSize = "12")
            : base(value, increament, minValue, maxValue, fontSize)
        {
        }
    }
}
