/*
 * Adds numeric range handling to a dynamic property. Two validation rules clamp any value below
 * MinValue up to it and any value above MaxValue down to it. The bounds, step and font size are
 * all stored as T. The object-taking constructor converts each argument to T and treats
 * decimal.MinValue and decimal.MaxValue as requests for T's own limits.
 */
using System;
using System.Globalization;
using System.Reflection;
using UI.Core.Helpers.Types;
using UI.Core.Localization;

namespace UI.Core.Factory.DynamicProperties
{
    public abstract class NumericDynamicPropertyBase<T> : DynamicPropertyBase<T>, ILocalizable where T : IComparable
    {
        /// <summary>
        /// Read by reflection once per closed type; a T without public static MaxValue and MinValue
        /// fields makes the type initializer throw.
        /// </summary>
        public static readonly T GenericMaxValue = ReadStaticField("MaxValue");
        public static readonly T GenericMinValue = ReadStaticField("MinValue");
        private T _increment;
        private T _minValue;
        private T _maxValue;
        private T _fontSize;

        private static T ReadStaticField(string name)
        {
            var field = typeof(T).GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                throw new InvalidOperationException("Invalid type argument for NumericUpDown<T>: " + typeof(T).Name);
            }
            return (T)field.GetValue(null);
        }

        protected NumericDynamicPropertyBase()
        {
            // The lambdas read the bound fields when they are called, so later changes to MinValue
            // or MaxValue take effect without new rules.
            ValidationRules.Add(new PropertyValidationRule<T>(v => v.CompareTo(_minValue) < 0, _ => _minValue));
            ValidationRules.Add(new PropertyValidationRule<T>(v => v.CompareTo(_maxValue) > 0, _ => _maxValue));
        }

        protected NumericDynamicPropertyBase(object value, object increament, object minValue, object maxValue, object fontSize)
            : this()
        {
            Increment = (T)TypeConverter.Convert(typeof(T), increament);
            // A decimal.MinValue argument becomes T's own MinValue, for example int.MinValue when
            // T is int.
            MinValue = (T)TypeConverter.Convert(typeof(T), minValue.Equals(decimal.MinValue) ? GenericMinValue : minValue);
            MaxValue = (T)TypeConverter.Convert(typeof(T), maxValue.Equals(decimal.MaxValue) ? GenericMaxValue : maxValue);
            // The bounds are assigned first, so this value and the default are clamped to them:
            // value 20 with maximum 10 stores 10.
            Value = (T)TypeConverter.Convert(typeof(T), value);
            DefaultValue = (T)TypeConverter.Convert(typeof(T), value);
            FontSize = (T)TypeConverter.Convert(typeof(T), fontSize);
        }

        protected NumericDynamicPropertyBase(T value,
            T increament,
            T minValue,
            T maxValue,
            T fontSize)
            : this()
        {
            Increment = increament;
            MinValue = minValue;
            MaxValue = maxValue;
            Value = value;
            DefaultValue = value;
            FontSize = fontSize;

        }

        public T Increment { get => _increment; set => SetProperty(ref _increment, value); }
        public T MinValue { get => _minValue; set => SetProperty(ref _minValue, value); }
        public T MaxValue { get => _maxValue; set => SetProperty(ref _maxValue, value); }
        public T FontSize { get => _fontSize; set => SetProperty(ref _fontSize, value); }

        public virtual string PropertyId => Id.ToString(CultureInfo.InvariantCulture);

        public virtual string LocalizationKey => Id.ToString(CultureInfo.InvariantCulture);

        public virtual string TooltipLocalizationKey => $"{LocalizationKey}.tooltip";

        public virtual string UnlocalizedValue => null;
        /// <summary>
        /// Supplies the minimum, maximum and default to localization, in that order.
        /// </summary>
        public virtual object[] Params => new object[] { MinValue, MaxValue, DefaultValue };

    }
}
