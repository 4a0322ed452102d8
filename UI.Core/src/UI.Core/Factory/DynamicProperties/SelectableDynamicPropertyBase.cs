/*
 * A selectable option that carries a key, a value and a collection name, and builds localization
 * keys and a translated label from them.
 */
using UI.Core.Localization;

namespace UI.Core.Factory.DynamicProperties
{
    public class SelectableDynamicPropertyBase<T> : Jalterex.WPF.Base.Model, ILocalizable
    {
        private readonly string _unlocalizedText;
        private string _key;
        private T _value;
        private string _collectionName;



        public SelectableDynamicPropertyBase(string unlocalizedText)
        {
            _unlocalizedText = unlocalizedText;
        }



        /// <summary>
        /// Asks the current language dictionary to translate LocalizationKey, and also passes the
        /// text given to the constructor.
        /// </summary>
        public string LocalizedKey => Jalterex.Wpf.Localization.LanguageDictionary.Current.Translate(LocalizationKey, null, UnlocalizedValue, new object[0]);
        public string Key { get => _key; set => SetProperty(ref _key, value); }
        public T Value { get => _value; set => SetProperty(ref _value, value); }
        public object[] Params { get; private set; }
        public string CollectionName { get => _collectionName; set => SetProperty(ref _collectionName, value); }

        public string PropertyId => Key;

        /// <summary>
        /// Key mode, Value 2 and CollectionName Speeds give mode.2.Speeds.
        /// </summary>
        public string LocalizationKey => $"{Key}.{Value}.{CollectionName}";

        public string TooltipLocalizationKey => $"{LocalizationKey}.tooltip";

        public string UnlocalizedValue => _unlocalizedText;

    }
}
