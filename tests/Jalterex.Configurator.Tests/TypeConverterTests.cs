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
            // "On" reads as true, while "yes" below does not.
            Assert.True(TypeConverter.Convert<bool>("On"));
            Assert.Equal("12", TypeConverter.Convert(typeof(string), 12));
            // The type can also be given by name.
            Assert.Equal(5L, TypeConverter.Convert("int64", "5"));
        }

        [Fact]
        public void TextThatDoesNotFitGivesTheTypesDefault()
        {
            // Unparsable text and null give the type's default, not an exception.
            Assert.Equal(0, TypeConverter.Convert<int>("abc"));
            Assert.Equal(0, TypeConverter.Convert<int>(null));
            Assert.False(TypeConverter.Convert<bool>("yes"));
        }

        [Fact]
        public void UnknownTypeGivesNull()
        {
            Assert.Null(TypeConverter.Convert(typeof(System.DateTime), "1"));
            // "decimal" is not a known type name.
            Assert.Null(TypeConverter.Convert("decimal", "1"));
        }

        [Fact]
        public void ValuesAreWrittenAsInvariantTextWithoutExponent()
        {
            // Plain double formatting would give "1E-06".
            Assert.Equal("0.000001", TypeConverterToString.ConvertValue(1e-6));
            Assert.Equal("-12", TypeConverterToString.ConvertValue(-12));
        }
    }
}
