using UI.Core.Factory.DynamicProperties;
using Xunit;

namespace Jalterex.Configurator.Tests
{
    public class DynamicPropertyTests
    {
        // As PropertyObjectCreator builds them from a UiControl: default text, increment, decimal limits, font size;
        // then reset to the default and committed.
        private static Int32DynamicProperty Int32(string value, decimal min, decimal max)
        {
            var property = new Int32DynamicProperty(value, 1.0, min, max, "12");
            // Resetting and then committing makes the property start at its default with
            // WasModified false.
            property.ResetToDefault();
            property.Commit();
            return property;
        }

        [Fact]
        public void NumericValueIsClampedToMinAndMax()
        {
            var property = Int32("5", 0m, 10m);

            // Text above the maximum is stored as the maximum (20 becomes 10). A value below the
            // minimum becomes the minimum (-3 becomes 0). The default stays 5.
            property.UpdateValue("20");
            Assert.Equal(10, property.Value);
            property.UpdateValue(-3);
            Assert.Equal(0, property.Value);
            Assert.Equal(5, property.DefaultValue);
        }

        [Fact]
        public void LimitsLeftOutOfTheConfigurationAreTheTypesRange()
        {
            // The decimal extremes lie outside byte, so the limits fall back to 0 and 255.
            var property = new ByteDynamicProperty("7", 1.0, decimal.MinValue, decimal.MaxValue, "12");

            Assert.Equal(byte.MinValue, property.MinValue);
            Assert.Equal(byte.MaxValue, property.MaxValue);
            Assert.Equal((byte)7, property.Value);
        }

        [Fact]
        public void TypedConstructorTakesItsLimits()
        {
            var property = new Int32DynamicProperty(5, 1, 0, 10);

            Assert.Equal((5, 0, 10), (property.Value, property.MinValue, property.MaxValue));
        }

        [Fact]
        public void StringIsCutToMaxLength()
        {
            var property = new StringDynamicProperty("abc", 0, 5);

            // Eight characters are cut to the maximum of five. The default is untouched.
            property.UpdateValue("abcdefgh");

            Assert.Equal("abcde", property.Value);
            Assert.Equal("abc", property.DefaultValue);
        }

        [Fact]
        public void CommitResetAndModified()
        {
            var property = Int32("5", 0m, 100m);
            Assert.False(property.WasModified);
            Assert.False(new ObjectDynamicProperty().WasModified);

            property.UpdateValue("7");
            Assert.True(property.WasModified);
            Assert.Equal(7, property.GetValue());

            property.Commit();
            Assert.False(property.WasModified);

            // The committed value is 7, so going back to the default 5 counts as a change.
            property.ResetToDefault();
            Assert.Equal(5, property.Value);
            Assert.True(property.WasModified);

            // CommitValue sets and commits in one step.
            property.CommitValue("9");
            Assert.Equal(9, property.OldValue);
            Assert.False(property.WasModified);

            // The given value replaces the stored default for this reset.
            property.ResetToDefault(30);
            Assert.Equal(30, property.Value);
        }

        [Fact]
        public void LimitFollowsAnotherPropertysValue()
        {
            var high = Int32("50", 0m, 100m);
            var low = Int32("10", 0m, 100m);
            // On every update of high, low's maximum is set to high's value.
            high.AddDependency(value => low.MaxValue = (int)value);

            high.UpdateValue("40");
            low.UpdateValue("70");

            // The 70 is clamped to the new maximum of 40.
            Assert.Equal(40, low.MaxValue);
            Assert.Equal(40, low.Value);

            // The dependency gets the value the property keeps, not one past its limit.
            high.UpdateValue("400");
            Assert.Equal(100, low.MaxValue);
        }
    }
}
