/*
 * A dynamic property for double values, clamped between a minimum and a maximum.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class DoubleDynamicProperty : NumericDynamicPropertyBase<double>
    {
        public DoubleDynamicProperty(object value, object increament, object minValue, object maxValue, object fontSize)
            : base(value, increament, minValue, maxValue, fontSize) { }

        /// <summary>
        /// The string fontSize makes this call bind to the object-taking base constructor, so all
        /// arguments are converted to double there.
        /// </summary>
        public DoubleDynamicProperty(double value,
            double increament = 1,
            double minValue = double.MinValue,
            double maxValue = double.MaxValue,
            string fontSize = "12")
            : base(value, increament, minValue, maxValue, fontSize) { }
    }
}
