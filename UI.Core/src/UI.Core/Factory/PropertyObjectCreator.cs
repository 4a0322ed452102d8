/*
 * Builds typed dynamic-property objects from a UiControl read from the configuration models. Each
 * factory method copies ParameterId into Id and passes the control's Default, along with its step,
 * range and font size (or its text length bounds, for strings), into the property's constructor.
 * It then calls InitializeProperty, so every property leaves here already reset to its default and
 * committed. The Int32 variant also attaches a shared minutes converter when the control asks for
 * one. The object variant sets Value and DefaultValue directly instead of using a constructor.
 */
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Converters.ConfigurationConverters;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory
{
    public static class PropertyObjectCreator
    {
        /// <summary>
        /// One converter instance is created with the class and shared by every Int32 property that
        /// names it.
        /// </summary>
        private static readonly IntToMinutesConverter IntToMinutesConverter = new IntToMinutesConverter();

        public static ObjectDynamicProperty CreateObjectDynamicProperty(UiControl uiControl)
        {
            // Value and DefaultValue both start from Default, so the reset done in
            // InitializeProperty lands on the same value.
            var objectDynamicProperty = new ObjectDynamicProperty
            {
                Id = uiControl.ParameterId,
                Value = uiControl.Default,
                DefaultValue = uiControl.Default
            };
            InitializeProperty(objectDynamicProperty);
            return objectDynamicProperty;
        }

        public static StringDynamicProperty CreateStringDynamicProperty(UiControl uiControl)
        {
            var stringDynamicProperty = new StringDynamicProperty(uiControl.Default, uiControl.TextMinLength, uiControl.TextMaxLength)
            {
                Id = uiControl.ParameterId
            };
            InitializeProperty(stringDynamicProperty);
            return stringDynamicProperty;
        }

        public static ByteDynamicProperty CreateByteDynamicProperty(UiControl uiControl)
        {
            // Every numeric variant passes Default, Increment, Min, Max and FontSize in this
            // order; swapping two of them would silently change a range or step rather than fail.
            var byteDynamicProperty = new ByteDynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
            {
                Id = uiControl.ParameterId
            };
            InitializeProperty(byteDynamicProperty);
            return byteDynamicProperty;
        }

        public static Int16DynamicProperty CreateInt16DynamicProperty(UiControl uiControl)
        {
            var int16DynamicProperty = new Int16DynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
            {
                Id = uiControl.ParameterId
            };
            InitializeProperty(int16DynamicProperty);
            return int16DynamicProperty;
        }

        public static UInt16DynamicProperty CreateUInt16DynamicProperty(UiControl uiControl)
        {
            var uInt16DynamicProperty = new UInt16DynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
            {
                Id = uiControl.ParameterId
            };
            InitializeProperty(uInt16DynamicProperty);
            return uInt16DynamicProperty;
        }

        public static Int32DynamicProperty CreateInt32DynamicProperty(UiControl uiControl)
        {
            var int32DynamicProperty = new Int32DynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
            {
                Id = uiControl.ParameterId
            };
            // The match ignores case, so "IntToMinutes" and "INTTOMINUTES" both attach the
            // converter; a null Converter makes the ?. chain yield null, and the == true test
            // turns that into false.
            if (uiControl.Converter?.ToLowerInvariant().Equals("inttominutes") == true)
            {
                int32DynamicProperty.Converter = IntToMinutesConverter;
            }
            // The converter is assigned before initialization, so the reset and commit already run
            // with it in place.
            InitializeProperty(int32DynamicProperty);
            return int32DynamicProperty;
        }

        public static UInt32DynamicProperty CreateUInt32DynamicProperty(UiControl uiControl)
        {
            var uInt32DynamicProperty = new UInt32DynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
            {
                Id = uiControl.ParameterId
            };
            InitializeProperty(uInt32DynamicProperty);
            return uInt32DynamicProperty;
        }

        public static Int64DynamicProperty CreateInt64DynamicProperty(UiControl uiControl)
        {
            var result = new Int64DynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
            {
                Id = uiControl.ParameterId
            };
            InitializeProperty(result);
            return result;
        }

        public static UInt64DynamicProperty CreateUInt64DynamicProperty(UiControl uiControl)
        {
            var uInt64DynamicProperty = new UInt64DynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
            {
                Id = uiControl.ParameterId
            };
            InitializeProperty(uInt64DynamicProperty);
            return uInt64DynamicProperty;
        }

        public static FloatDynamicProperty CreateFloatDynamicProperty(UiControl uiControl)
        {
            var floatDynamicProperty = new FloatDynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
            {
                Id = uiControl.ParameterId
            };
            InitializeProperty(floatDynamicProperty);
            return floatDynamicProperty;
        }

        public static DoubleDynamicProperty CreateDoubleDynamicProperty(UiControl uiControl)
        {
            var doubleDynamicProperty = new DoubleDynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max, uiControl.FontSize)
            {
                Id = uiControl.ParameterId
            };
            InitializeProperty(doubleDynamicProperty);
            return doubleDynamicProperty;
        }
        
        /// <summary>
        /// Reset comes before Commit, so what is committed is the default value rather than
        /// whatever the constructor left behind.
        /// </summary>
        private static void InitializeProperty(DynamicPropertyBase property)
        {
            property.ResetToDefault();
            property.Commit();
        }
    }
}
