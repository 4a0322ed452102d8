/*
 * A dynamic property for byte values, clamped between a minimum and a maximum.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class ByteDynamicProperty : NumericDynamicPropertyBase<byte>
    {
        public ByteDynamicProperty(object value, object increament, object minValue, object maxValue, object fontSize)
            : base(value, increament, minValue, maxValue, fontSize) { }

        /// <summary>
        /// Because fontSize is a string, this call binds to the object-taking base constructor,
        /// which converts each argument to byte.
        /// </summary>
        public ByteDynamicProperty(byte value, byte increament = 1,
            byte minValue = byte.MinValue,
            byte maxValue = byte.MaxValue, string fontSize = "12")
            : base(value, increament, minValue, maxValue, fontSize) { }
    }
}
