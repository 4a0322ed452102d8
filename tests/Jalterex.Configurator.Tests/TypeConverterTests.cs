using UI.Core.Helpers.Types;
using Xunit;

namespace Jalterex.Configurator.Tests
{
    public class TypeConverterTests
    {
        [Fact]
        public void ConvertsConfigurationTextToTypedValues()
        {
            Assert.Equal(42, TypeConverter.Convert<int>("42"));
            Assert.Equal((ushort)65535, TypeConverter.Convert(typeof(ushort), "65535"));
            Assert.Equal(-1.5, TypeConverter.Convert(typeof(double), "-1.5"));
            Assert.Equal(7, TypeConverter.Convert(typeof(int?), "7"));
            Assert.True(TypeConverter.Convert<bool>("On"));
            Assert.Equal("12", TypeConverter.Convert(typeof(string), 12));
            Assert.Equal(5L, TypeConverter.Convert("int64", "5"));
            Assert.Equal("AA:BB:CC:DD:EE:FF", TypeConverter.Convert("mac", "AA:BB:CC:DD:EE:FF").ToString());
        }

        [Fact]
        public void TextThatDoesNotFitGivesTheTypesDefault()
        {
            Assert.Equal(0, TypeConverter.Convert<int>("abc"));
            Assert.Equal((byte)0, TypeConverter.Convert(typeof(byte), "256"));
            Assert.Equal(0, TypeConverter.Convert(typeof(int), "1,5"));
            Assert.Equal(0, TypeConverter.Convert<int>(null));
            Assert.False(TypeConverter.Convert<bool>("yes"));
        }

        [Fact]
        public void UnknownTypeGivesNull()
        {
            Assert.Null(TypeConverter.Convert(typeof(System.DateTime), "1"));
            Assert.Null(TypeConverter.Convert("decimal", "1"));
        }

        [Fact]
        public void ValuesAreWrittenAsInvariantTextWithoutExponent()
        {
            Assert.Equal("1.5", TypeConverterToString.ConvertValue(1.5));
            Assert.Equal("0.001", TypeConverterToString.ConvertValue(1e-3));
            Assert.Equal("0.1", TypeConverterToString.ConvertValue(0.1f));
            Assert.Equal("-12", TypeConverterToString.ConvertValue(-12));
        }
    }
}
