/*
 * Describes one configurable UI element as XML attributes, plus optional nested list, collection,
 * child control and table elements. The constructor fills in text-length, numeric-range and font
 * defaults that pair with DefaultValue attributes, so omitted attributes read back with the same
 * values. A few accessors normalize values on the way out or derive ParameterType from nested
 * configuration, as the comments below describe. Offset feeds into IoItem's id calculation for the
 * Operand control.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Jalterex.WPF.Base;
using Configuration.Generator.Conventions;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot]
    public class UiControl : Model, IVisibilityConfiguration
    {
        #region Consts

        private const int DefaultTextMaxLength = 160;
        private const int DefaultTextMinLength = 0;
        private const string DefaultFontSize = "12";

        #endregion Consts

        #region Static Fields

        /// <summary>
        /// These match the Min and Max values set in the constructor, so comparing against them
        /// detects a range that was never narrowed.
        /// </summary>
        public const decimal DefaultMinValue = decimal.MinValue;

        public const decimal DefaultMaxValue = decimal.MaxValue;

        #endregion Static Fields

        /// <summary>
        /// XmlSerializer omits attributes equal to their DefaultValue. These assignments make a
        /// missing FontSize, TextMaxLength or TextMinLength come back as "12", 160 and 0.
        /// </summary>
        public UiControl()
        {
            TextMinLength = DefaultTextMinLength;
            TextMaxLength = DefaultTextMaxLength;
            Min = decimal.MinValue;
            Max = decimal.MaxValue;
            FontSize = DefaultFontSize;
        }

        [XmlAttribute]
        public int ParameterId { get; set; }

        [XmlAttribute]
        public string Label { get; set; }

        [XmlAttribute]
        public string List { get; set; }

        [XmlAttribute]
        public string ParameterType { get; set; }

        [XmlAttribute]
        public string Collection { get; set; }

        [XmlAttribute]
        public string SourceBindToList { get; set; }

        [XmlAttribute]
        public string Series { get; set; }

        [XmlAttribute]
        public string GroupName { get; set; }

        [XmlAttribute]
        public decimal Min { get; set; }

        [XmlAttribute]
        public decimal Max { get; set; }

        private double _increment;

        [XmlAttribute]
        public double Increment
        {
            get
            {
                // Any stored value with magnitude under 1e-12, including an unset 0, is reported
                // as 1.0, while 0.5 stays 0.5. This means a step can never come back as zero.
                return Math.Abs(_increment) < 1e-12 ? 1.0 : _increment;
            }
            set => SetProperty(ref _increment, value);
        }

        [XmlAttribute]
        public string Action { get; set; }

        [XmlAttribute]
        public string ActionParameter { get; set; }

        [XmlAttribute]
        public int MinId { get; set; }

        [XmlAttribute]
        public int MaxId { get; set; }

        [XmlAttribute]
        public string Default { get; set; }

        [XmlAttribute]
        [DefaultValue(DefaultFontSize)]
        public string FontSize { get; set; }

        /// <summary>
        /// Maximum field text length if applicable
        /// </summary>
        [XmlAttribute]
        [DefaultValue(DefaultTextMaxLength)]
        public int TextMaxLength { get; set; }

        /// <summary>
        /// Minimum field text length if applicable
        /// </summary>
        [XmlAttribute]
        [DefaultValue(DefaultTextMinLength)]
        public int TextMinLength { get; set; }

        [XmlAttribute]
        public bool Optional { get; set; } = false;

        private TextWrapping _textWrap;
        [XmlAttribute]
        public TextWrapping TextWrap
        {
            // WrapWithOverflow is reported as NoWrap, while Wrap and NoWrap pass through
            // unchanged.
            get => _textWrap == TextWrapping.WrapWithOverflow ? TextWrapping.NoWrap : _textWrap;
            set => _textWrap = value;
        }

        [XmlAttribute]
        public Orientation Orientation { get; set; } = Orientation.Vertical;

        /// <summary>
        /// Output units for UI control (f.e. Speed - Km/h)
        /// </summary>
        [XmlAttribute]
        public string Units { get; set; }

        private CollectionConfiguration _collectionConfiguration;

        [XmlElement]
        public CollectionConfiguration CollectionConfiguration
        {
            get => _collectionConfiguration;
            set
            {
                // A non-null collection always overwrites ParameterType, including a ParameterType
                // attribute that was read earlier from XML. Assigning null leaves ParameterType as
                // it was.
                _collectionConfiguration = value;
                if (value != null)
                    ParameterType = value.CollectionType;
            }
        }

        private ListConfiguration _listConfiguration;

        [XmlElement]
        public ListConfiguration ListConfiguration
        {
            get => _listConfiguration;
            set
            {
                _listConfiguration = value;
                // Unlike CollectionConfiguration, this fills ParameterType only when it is still
                // empty. An explicit ParameterType attribute, which is read before child elements,
                // therefore wins over ListType.
                if (value != null && String.IsNullOrEmpty(ParameterType))
                    ParameterType = value.ListType;
            }
        }

        /// <summary>
        /// Nested UiControl elements are read recursively. The constructor leaves this collection
        /// null, so readers must allow for null when no children were present.
        /// </summary>
        [XmlElement(ElementName = "UiControl")]
        public ObservableCollection<UiControl> NestedControls { get; set; }

        [XmlElement(ElementName = "Table")]
        public TableControl NestedTable { get; set; }

        [XmlAttribute]
        public ControlType ControlType { get; set; }

        [XmlAttribute]
        public string Validate { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether control is disabled (f.e. Textbox is disabled if disabled value is true).
        /// </summary>
        [XmlAttribute]
        public bool Disabled { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether textbox is read only (f.e. Textbox is read only if ReadOnly value is true).
        /// </summary>
        [XmlAttribute]
        public bool ReadOnly { get; set; }

        [XmlAttribute]
        public string TextMask { get; set; }

        [XmlAttribute]
        public string Converter { get; set; }

        [XmlAttribute]
        public string Path { get; set; }


        [XmlAttribute]
        public bool AllowDelete { get; set; }

        [XmlAttribute]
        public TransferType TransferType { get; set; }

        [XmlAttribute]
        public int Connection { get; set; }

        /// <summary>
        /// Service UUID used for connecting to peripheral device.
        /// </summary>
        [XmlAttribute]
        public string Service { get; set; }

        /// <summary>
        /// Characteristics UUID used for connecting to peripheral device.
        /// </summary>
        [XmlAttribute]
        public string Characteristic { get; set; }

        [XmlAttribute]
        public int VisibilityDependOnId { get; set; }

        [XmlAttribute]
        public string VisibilityDependOnValues { get; set; }

        [XmlAttribute]
        public string InvisibilityDependOnValues { get; set; }

        [XmlAttribute]
        public string EnableOnValues { get; set; }

        [XmlAttribute]
        public string DisableOnValues { get; set; }

        /// <summary>
        /// IoItem.OperandUiControl reads this value when the control is assigned, treating 0 as 1.
        /// </summary>
        [XmlAttribute]
        public int Offset { get; set; }
    }

}
