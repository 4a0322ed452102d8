/*
 * Converts values to a target type chosen either by Type or by type name, using per-type
 * converters held in a singleton created on first use. A lookup by Type falls back to the first
 * generic argument, and a lookup by name matches the simple CLR type name without regard to case.
 * Every converter returns a value of the target type unchanged. For null, each returns its type's
 * default, except the object converter, which returns the value itself. Other values are either
 * wrapped or parsed with the invariant culture, and a failed parse also gives the default. An
 * unknown target gives null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UI.Core.MvvmBuilder.Models;

namespace UI.Core.Helpers.Types
{
    public sealed class TypeConverter
    {
        private readonly Dictionary<Type, TypeConverterBase> _convertersByType;
        private readonly Dictionary<string, TypeConverterBase> _convertersByName;

        private static TypeConverter _default;

        public static TypeConverter Default
        {
            get { return _default ?? (_default = new TypeConverter()); }
        }

        private TypeConverter()
        {
            // int? and double? map to the non-nullable converters, so converting null to int?
            // returns a boxed 0, not null.
            _convertersByType = new Dictionary<Type, TypeConverterBase>
            {
                {typeof (object), new ObjectTypeConverter()},
                {typeof (bool), new BooleanTypeConverter()},
                {typeof (string), new StringTypeConverter()},
                {typeof (byte), new ByteTypeConverter()},
                {typeof (ushort), new UInt16TypeConverter()},
                {typeof (short), new Int16TypeConverter()},
                {typeof (int?), new Int32TypeConverter()},
                {typeof (int), new Int32TypeConverter()},
                {typeof (uint), new UInt32TypeConverter()},
                {typeof (long), new Int64TypeConverter()},
                {typeof (ulong), new UInt64TypeConverter()},
                {typeof (float), new FloatTypeConverter()},
                {typeof (double?), new DoubleTypeConverter()},
                {typeof (double), new DoubleTypeConverter()},
                {typeof (Mac), new MacTypeConverter()},
                {typeof (Pin), new PinTypeConverter()}
            };
            // Keys are CLR names such as "Int32", "Single" and "Boolean", so Convert("int32", "5")
            // returns 5 while "int" or "float" finds nothing and returns null. typeof(int?) and
            // typeof(double?) are both named "Nullable`1", and First keeps a single converter for
            // that shared name.
            _convertersByName = _convertersByType.GroupBy(
                    x => x.Key.Name,
                    x => x.Value,
                    StringComparer.OrdinalIgnoreCase)
                .ToDictionary(
                    x => x.Key,
                    x => x.First(),
                    StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// When T is a value type with no converter, the null result makes this cast throw rather
        /// than return default(T).
        /// </summary>
        public static T Convert<T>(object value)
        {
            return (T) Convert(typeof(T), value);
        }

        public static object Convert(Type targetType, object value)
        {
            TypeConverterBase converter = Default.Get(targetType);

            if (converter == null)
            {
                return null;
            }

            return converter.Convert(value);
        }

        public static object Convert(string targetType, object value)
        {
            TypeConverterBase converter = Default.Get(targetType);

            if (converter == null)
            {
                return null;
            }

            return converter.Convert(value);
        }

        /// <summary>
        /// An exact match wins; otherwise a generic type is looked up by its first type argument,
        /// so Nullable&lt;ushort&gt; uses the ushort converter and List&lt;string&gt; uses the
        /// string converter. A non-generic unknown type returns null.
        /// </summary>
        private TypeConverterBase Get(Type type)
        {
            TypeConverterBase converterBase;
            if (_convertersByType.TryGetValue(type, out converterBase))
            {
                return converterBase;
            }
            if (!type.IsGenericType)
            {
                return null;
            }
            type = type.GetGenericArguments().First();
            _convertersByType.TryGetValue(type, out converterBase);
            return converterBase;
        }

        private TypeConverterBase Get(string name)
        {
            TypeConverterBase converterBase;
            return _convertersByName.TryGetValue(name, out converterBase) ? converterBase : null;
        }

        /// <summary>
        /// Common contract stored in the lookup tables, so converters of different target types can
        /// share one dictionary.
        /// </summary>
        private abstract class TypeConverterBase
        {
            public abstract object Convert(object value);
        }

        /// <summary>
        /// Converters built on this base return default(T) for null and return a value that is
        /// already a T unchanged; only other inputs reach ConvertCore.
        /// </summary>
        private abstract class TypeConverterBase<T> : TypeConverterBase
        {
            protected abstract T ConvertCore(object value);

            /// <summary>
            /// Strings pass through as they are; other values are formatted with the invariant
            /// culture, so 1.5 becomes "1.5" whatever the current culture.
            /// </summary>
            protected string Text(object value)
            {
                return value as string ?? string.Format(CultureInfo.InvariantCulture, "{0}", value);
            }

            public sealed override object Convert(object value)
            {
                if (value == null)
                {
                    return default(T);
                }

                return value is T
                    ? value
                    : ConvertCore(value);
            }
        }

        /// <summary>
        /// Parse-based converters repeat the null and already-T checks and then parse the value's
        /// text. A failed parse returns default(T), so "abc" gives 0 for Int32 and "300" gives 0
        /// for Byte.
        /// </summary>
        private abstract class TryParseConverter<T> : TypeConverterBase
        {
            protected abstract bool TryParse(string text, out T value);

            public sealed override object Convert(object value)
            {
                if (value == null)
                {
                    return default(T);
                }

                if (value is T)
                {
                    return value;
                }

                // A double reaching an integer converter parses only when it has no fraction: 2.0
                // formats as "2" and gives 2, while 2.5 fails and gives 0.
                string text = value as string ?? string.Format(CultureInfo.InvariantCulture, "{0}", value);

                T result;
                return TryParse(text, out result) 
                    ? result
                    : default(T);
            }
        }

        private sealed class BooleanTypeConverter : TypeConverterBase<bool>
        {
            /// <summary>
            /// "true", "on" and "1" count as true in any case; every other text, such as "yes",
            /// gives false, and an int 1 formats as "1" and so gives true.
            /// </summary>
            private readonly HashSet<string> _trueish = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "true", "on", "1" };
    
            protected override bool ConvertCore(object value)
            {
                return _trueish.Contains(Text(value));
            }
        }

        private sealed class ObjectTypeConverter : TypeConverterBase
        {
            /// <summary>
            /// Identity conversion, so null stays null here instead of becoming a default.
            /// </summary>
            public override object Convert(object value)
            {
                return value;
            }
        }

        private sealed class PinTypeConverter : TypeConverterBase<Pin>
        {
            protected override Pin ConvertCore(object value)
            {
                // Any value that is not already a Pin is stored unconverted in a new Pin's Value.
                return new Pin {Value = value};
            }
        }
        
        private sealed class MacTypeConverter : TypeConverterBase<Mac>
        {
            protected override Mac ConvertCore(object value)
            {
                return new Mac(value);
            }
        }

        private sealed class DoubleTypeConverter : TryParseConverter<double>
        {
            protected override bool TryParse(string text, out double value)
            {
                // NumberStyles.Float accepts a decimal point, an exponent and a sign but no group
                // separators, so "1e3" gives 1000 while "1,000" gives 0.
                return Double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }
        }
        
        private sealed class FloatTypeConverter : TryParseConverter<float>
        {
            protected override bool TryParse(string text, out float value)
            {
                return Single.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }
        }

        private sealed class ByteTypeConverter : TryParseConverter<byte>
        {
            protected override bool TryParse(string text, out byte value)
            {
                // NumberStyles.Integer allows surrounding whitespace and a leading sign but no
                // decimal point or hex, so " 12 " parses and "0x0C" gives 0.
                return Byte.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            }
        }
        
        private sealed class UInt16TypeConverter : TryParseConverter<UInt16>
        {
            protected override bool TryParse(string text, out UInt16 value)
            {
                return UInt16.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            }
        }

        private sealed class UInt32TypeConverter : TryParseConverter<UInt32>
        {
            protected override bool TryParse(string text, out UInt32 value)
            {
                return UInt32.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            }
        }

        private sealed class Int16TypeConverter : TryParseConverter<Int16>
        {
            protected override bool TryParse(string text, out Int16 value)
            {
                return Int16.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            }
        }

        private sealed class Int32TypeConverter : TryParseConverter<Int32>
        {
            protected override bool TryParse(string text, out Int32 value)
            {
                return Int32.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            }
        }

        private sealed class Int64TypeConverter : TryParseConverter<Int64>
        {
            protected override bool TryParse(string text, out Int64 value)
            {
                return Int64.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            }
        }

        private sealed class UInt64TypeConverter : TryParseConverter<UInt64>
        {
            protected override bool TryParse(string text, out UInt64 value)
            {
                return UInt64.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            }
        }

        private sealed class StringTypeConverter : TypeConverterBase<string>
        {
            protected override string ConvertCore(object value)
            {
                // Non-strings are formatted with the invariant culture, so 1.5 becomes "1.5".
                return Text(value);
            }
        }
    }
}
