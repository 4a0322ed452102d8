/*
 * A dynamic property for int values, clamped between a minimum and a maximum.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class Int32DynamicProperty : NumericDynamicPropertyBase<int>
    {
        public Int32DynamicProperty(object value, object increament, object minValue, object maxValue, object fontSize)
            : base(value, increament, minValue, maxValue, fontSize) { }

        /// <summary>
        /// The string fontSize makes this call bind to the object-taking base constructor, so every
        /// argument is converted to int there.
        /// </summary>
        public Int32DynamicProperty(int value,
            int increament = 1,
            int minValue = int.MinValue,
            int maxValue = int.MaxValue,
            string fontSize = "12")
            : base(value, increament, minValue, maxValue, fontSize) { }
    }
}
