namespace UI.Core.Factory.DynamicProperties
{
    public class UInt16DynamicProperty : NumericDynamicPropertyBase<ushort>
    {
        public UInt16DynamicProperty(object value, object increament, object minValue, object maxValue, object fontSize)
            : base(value, increament, minValue, maxValue, fontSize) { }

        public UInt16DynamicProperty(ushort value, ushort increament = 1,
            ushort minValue = 0,
            ushort maxValue = 65535, string fontSize = "12")
            : base(value, increament, minValue, maxValue, fontSize) { }
    }
}
