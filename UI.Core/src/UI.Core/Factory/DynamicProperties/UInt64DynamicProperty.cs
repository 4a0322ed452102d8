namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Numeric property over ulong, adding only constructors that pass their arguments unchanged to
    /// the base.
    /// </summary>
    public class UInt64DynamicProperty : NumericDynamicPropertyBase<ulong>
    {
        public UInt64DynamicProperty(
            object value,
            object increament,
            object minValue,
            object maxValue,
            object fontSize)
            : base(value, increament, minValue, maxValue, fontSize)
        {
        }

        /// <summary>
        /// The default minimum is 0 and the step is 1, so the default range is 0 to ulong.MaxValue.
        /// </summary>
        public UInt64DynamicProperty(ulong value, ulong increament = 1, ulong minValue = ulong.MinValue,
            ulong maxValue = ulong.MaxValue, string fontSize = "12")
            : base(value, increament, minValue, maxValue, fontSize)
        {
        }
    }
}
