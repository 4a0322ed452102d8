namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Numeric property over float, adding only constructors that pass their arguments unchanged to
    /// the base.
    /// </summary>
    public class FloatDynamicProperty : NumericDynamicPropertyBase<float>
    {
        public FloatDynamicProperty(
            object value,
            object increament,
            object minValue,
            object maxValue,
            object fontSize)
            : base(value, increament, minValue, maxValue, fontSize)
        {
        }

        /// <summary>
        /// Defaults leave the whole float range open, step by 1, and give the font size as the
        /// string "12".
        /// </summary>
        public FloatDynamicProperty(float value, float increament = 1, float minValue = float.MinValue,
            float maxValue = float.MaxValue, string fontSize = "12")
            : base(value, increament, minValue, maxValue, fontSize)
        {
        }
    }
}
