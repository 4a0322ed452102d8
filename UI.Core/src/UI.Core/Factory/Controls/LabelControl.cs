/*
 * View model for a text label whose localization key is built from a primary key and an optional
 * secondary key. The three Create overloads fill different fields: one takes a parameter
 * description, one takes a single key with default text, and one takes two keys with default text.
 * The localization system reads LocalizationKey, TooltipLocalizationKey and UnlocalizedValue to
 * decide what to show.
 */
using System.Globalization;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    public class LabelControl : ControlBase, ILocalizable
    {
        private string _text;

        private string _units;

        private string _temp;

        private object _localizationPrimaryKey;

        private object _localizationSecondaryKey;

        public override ControlType ControlType => ControlType.Label;

        public string PropertyId => LocalizationKey;

        /// <summary>
        /// A null or empty secondary key gives the primary key alone. For example, primary "12"
        /// gives "12", and primary "io" with secondary "3" gives "io.3". A null primary key throws
        /// when the secondary key is absent.
        /// </summary>
        public string LocalizationKey
        {
            get
            {
                if (LocalizationSecondaryKey == null || string.IsNullOrEmpty(LocalizationSecondaryKey.ToString()))
                {
                    return LocalizationPrimaryKey.ToString();
                }

                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", LocalizationPrimaryKey, LocalizationSecondaryKey);
            }
        }

        /// <summary>
        /// Appends ".tooltip" to the full key; for example, "io.3" gives "io.3.tooltip".
        /// </summary>
        public string TooltipLocalizationKey => string.Format(CultureInfo.InvariantCulture, "{0}.tooltip", LocalizationKey);

        /// <summary>
        /// Falls back to Text, which the parameter-based Create leaves unset.
        /// </summary>
        public string UnlocalizedValue => Text;

        public object[] Params { get; private set; }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public string Units
        {
            get => _units;
            set => SetProperty(ref _units, value);
        }

        public string Temp
        {
            get => _temp;
            set => SetProperty(ref _temp, value);
        }

        public object LocalizationPrimaryKey
        {
            get => _localizationPrimaryKey;
            set => SetProperty(ref _localizationPrimaryKey, value);
        }

        public object LocalizationSecondaryKey
        {
            get => _localizationSecondaryKey;
            set => SetProperty(ref _localizationSecondaryKey, value);
        }

        /// <summary>
        /// Keys the label by the parameter id as an invariant-culture string. The description's
        /// label text goes into Temp, not Text, so UnlocalizedValue stays null for labels made this
        /// way.
        /// </summary>
        public static LabelControl Create(UiControl uiControl)
        {
            return new LabelControl
            {
                LocalizationPrimaryKey = uiControl.ParameterId.ToString(CultureInfo.InvariantCulture),
                Units = uiControl.Units,
                Temp = uiControl.Label
            };
        }

        public static LabelControl Create(object primaryLocalizationKey, string defaultValue)
        {
            var label = new LabelControl();
            // Formatting turns any key object into its string form, so LocalizationPrimaryKey is
            // always a string here. A null key becomes an empty string.
            label.LocalizationPrimaryKey = string.Format(CultureInfo.InvariantCulture, "{0}", primaryLocalizationKey);
            label.Text = defaultValue;
            return label;
        }

        /// <summary>
        /// An empty or null secondary key makes LocalizationKey equal to the primary key alone.
        /// </summary>
        public static LabelControl Create(string primaryLocalizationKey, string secondaryLocalizationKey,
            string defaultValue)
        {
            return new LabelControl
            {
                LocalizationPrimaryKey = primaryLocalizationKey,
                LocalizationSecondaryKey = secondaryLocalizationKey,
                Text = defaultValue
            };
        }
    }
}
