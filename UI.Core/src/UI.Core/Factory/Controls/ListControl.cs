/*
 * Builds a list control from configuration. Create turns the control's list settings into a
 * ListControl with one generated dynamic property per item, the ids counting up from StartId. It
 * then registers the control's Values with the messenger under StartId, so subscribers using that
 * key receive the list through a combo-box items-source converter. The ILocalizable members derive
 * the localization and tooltip keys from StartId and supply the length limits, the default and the
 * id range as formatting parameters.
 */
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using System;
using System.Globalization;
using Jalterex.Functional;
using UI.Core.Converters;
using UI.Core.EventMessenger;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers.Types;
using UI.Core.Localization;
using UI.Core.Resources;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Composed control which may consist of multiple <see cref="DynamicPropertyBase" />.
    /// </summary>
    public class ListControl : ListControlBase<DynamicPropertyBase>, ILocalizable
    {
        /// <summary>
        /// maxLength is 160 when the caller gives none; Create sets it from configuration.
        /// </summary>
        public ListControl(int startId, int maxLength = 160)
        {
            StartId = startId;
            MaxLength = maxLength;
        }

        #region Properties


        public static ListControl Create(UiControl uiControl)
        {
            // The list configuration goes through ToResult and OnSuccess, and Value yields the
            // control built in the lambda.
            ListControl result = uiControl.ListConfiguration
                .ToResult()
                .OnSuccess(list =>
                {
                    // A non-empty Mask replaces the configured validation with a rule named mask
                    // plus the mask text. EndId is the last generated id: StartId 100 with 3 items
                    // gives ids 100, 101 and 102, so EndId is 102. Image gets the component path
                    // prefix only when the resource exists, and is null otherwise.
                    var listControl = new ListControl(list.StartId, list.TextMaxLength)
                    {
                        ValidationRule = String.IsNullOrEmpty(list.Mask) ? list.Validate : "mask" + list.Mask,
                        Disabled = uiControl.Disabled,
                        ReadOnly = list.IsReadOnly,
                        EndId = list.StartId + list.NumberOfItems - 1,
                        Default = list.Default,
                        MinLength = list.TextMinLength,
                        Mask = list.Mask,
                        MaxLength = list.TextMaxLength,
                        Image = list.Image.ResourceExists() ? "/Brand;component/" + list.Image : null,
                        LabelControl = LabelControl.Create(list.StartId, uiControl.Label)
                    };

                    // generate properties which will be added to listControl.Values
                    for (int i = 0; i < list.NumberOfItems; i++)
                    {
                        // The default is converted to the list's item type and back to text, with
                        // null becoming empty; the result is the same for every item.
                        string defaultString = (TypeConverter.Convert(list.ListType, list.Default) ?? string.Empty)
                            .ToString();

                        // Item i gets property id StartId + i.
                        DynamicPropertyBase generatedProperty = PropertyVault.Default.GenerateProperty(i + list.StartId, uiControl, defaultString);
                        listControl.Values.Add(generatedProperty);
                    }

                    return listControl;
                })
                .Value;

            // Runs inline on the dispatcher thread and is queued otherwise, so the link may not
            // exist yet when Create returns.
            Messenger.Instance.Register(result, x => x.Values, result.StartId, new ComboBoxItemsSourceConverter());

            return result;
        }
        #endregion

        #region ILocalizable

        /// <summary>
        /// Both keys are StartId in invariant form, such as 100, which makes the tooltip key
        /// 100.tooltip.
        /// </summary>
        public string PropertyId => StartId.ToString(CultureInfo.InvariantCulture);
        public string LocalizationKey => StartId.ToString(CultureInfo.InvariantCulture);
        public string TooltipLocalizationKey => string.Format(CultureInfo.InvariantCulture, "{0}.tooltip", LocalizationKey);
        public string UnlocalizedValue { get; private set; }
        /// <summary>
        /// The last id comes from Values.Count, not EndId: with StartId 100 it is 102 for three
        /// values and 99 for none.
        /// </summary>
        public object[] Params => new object[]
        {
            MinLength,
            MaxLength,
            Default,
            StartId, StartId + Values.Count - 1
        };

        #endregion ILocalizable

        #region BackingFields
        int _startId;
        int _endId;
        int _maxLength;
        int _minLength;
        string _mask;
        string _default;
        string _image;
        #endregion

        /// <summary>
        /// Gets or sets the start PropertyId.
        /// </summary>
        public int StartId
        {
            get { return _startId; }
            set { SetProperty(ref _startId, value); }
        }

        /// <summary>
        /// Gets or sets the end PropertyId.
        /// </summary>
        public int EndId
        {
            get { return _endId; }
            set { SetProperty(ref _endId, value); }
        }

        /// <summary>
        /// Gets or sets the maximum length of the input.
        /// </summary>
        public int MaxLength
        {
            get { return _maxLength; }
            set { SetProperty(ref _maxLength, value); }
        }

        /// <summary>
        /// Gets or sets the minimum length of the input.
        /// </summary>
        public int MinLength
        {
            get { return _minLength; }
            set { SetProperty(ref _minLength, value); }
        }

        /// <summary>
        /// Gets or sets the mask.
        /// </summary>
        public string Mask
        {
            get { return _mask; }
            set { SetProperty(ref _mask, value); }
        }

        /// <summary>
        /// Gets or sets the default.
        /// </summary>
        public string Default
        {
            get { return _default; }
            set { SetProperty(ref _default, value); }
        }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        public string Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }

        /// <summary>
        /// Gets the type of the control.
        /// </summary>
        public override ControlType ControlType => ControlType.List;
    }
}
