using UI.Core.Helpers.Types;
using UI.Core.Localization;
using System.Globalization;

namespace UI.Core.Factory.DynamicProperties
{
    public abstract class StringDynamicPropertyBase : DynamicPropertyBase<string>, ILocalizable
    {
        private int _minLength;

        private int _maxLength;

        /// <summary>
        /// Values longer than MaxLength are cut to their first MaxLength characters. MaxLength is
        /// read when the rule runs, so later changes apply. Null and empty values are skipped. With
        /// MaxLength 0, "abc" becomes "".
        /// </summary>
        private StringDynamicPropertyBase() =>
            ValidationRules.Add(new PropertyValidationRule<string>(
                v => !string.IsNullOrEmpty(v) && v.Length > MaxLength,
                v => v.Substring(0, MaxLength)));

        protected StringDynamicPropertyBase(object defaultValue, object minLength, object maxLength)
            : this()
        {
            // Both limits are set before Value, so any validation run while Value is set already
            // sees them.
            MinLength = (int)TypeConverter.Convert(typeof(int), minLength);
            MaxLength = (int)TypeConverter.Convert(typeof(int), maxLength);
            Value = (string)TypeConverter.Convert(typeof(string), defaultValue);
            DefaultValue = (string)TypeConverter.Convert(typeof(string), defaultValue);
            OldValue = (string)TypeConverter.Convert(typeof(string), defaultValue);
        }

        public int MinLength
        {
            get => _minLength;
            set => SetProperty(ref _minLength, value);
        }

        public int MaxLength
        {
            get => _maxLength;
            set => SetProperty(ref _maxLength, value);
        }

        public virtual string PropertyId => Id.ToString(CultureInfo.InvariantCulture);

        public virtual string LocalizationKey => Id.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// With an Id of 42 this gives "42.tooltip".
        /// </summary>
        public virtual string TooltipLocalizationKey => $"{LocalizationKey}.tooltip";

        public virtual string UnlocalizedValue => null;

        /// <summary>
        /// Values go in the order MinLength, MaxLength, DefaultValue.
        /// </summary>
        public virtual object[] Params => new object[] { MinLength, MaxLength, DefaultValue };
    }
}
