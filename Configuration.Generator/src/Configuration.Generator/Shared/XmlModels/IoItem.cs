/*
 * Describes one IO item. Each UiControl property setter stamps the assigned control's ParameterId,
 * and for the level pair also MinId or MaxId, by calling PropertyIdCalulator.CalculatePropertyId
 * with a per-property first argument and the item's IoId or SmsEventId. The ids are computed only
 * at assignment time, so IoId and SmsEventId must already be set when a control is assigned.
 * XmlSerializer reads attributes before child elements, which meets this rule during loading. Code
 * that builds an item by hand must set these ids first, or the controls keep ids computed from 0.
 */
using System.Xml.Serialization;
using Configuration.Generator.Conventions;
using Configuration.Generator.Utilities;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot]
    public sealed class IoItem : IVisibilityConfiguration
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int IoId { get; set; }

        [XmlAttribute]
        public string Units { get; set; }

        [XmlAttribute]
        public int SmsEventId { get; set; }

        private UiControl _priorityUiControl;
        /// <summary>
        /// Slot 0 for IoId. A null control is stored as is and no id is computed. The other setters
        /// follow the same rule.
        /// </summary>
        [XmlElement(ElementName = "Priority")]
        public UiControl PriorityUiControl
        {
            get => _priorityUiControl;
            set
            {
                if (value != null)
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, IoId);
                _priorityUiControl = value;
            }
        }

        private UiControl _operandUiControl;
        [XmlElement(ElementName = "Operand")]
        public UiControl OperandUiControl
        {
            get => _operandUiControl;
            set
            {
                // Uses the control's own Offset, so Offset has to be set before assignment. An
                // Offset of 0 maps to slot 1, for example Offset 0 gives slot 1 and Offset 4 gives
                // slot 4.
                if (value != null)
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(value.Offset == 0 ? 1 : value.Offset, 0, IoId);
                _operandUiControl = value;
            }
        }

        private UiControl _highLevelUiControl;
        [XmlElement(ElementName = "HighLevel")]
        public UiControl HighLevelUiControl
        {
            get => _highLevelUiControl;
            set
            {
                // High and low levels cross-link: this control takes slot 2 and records slot 3,
                // which is the LowLevel id, as its MinId. LowLevel mirrors this with slot 3 and a
                // MaxId of slot 2.
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(2, 0, IoId);
                    value.MinId = PropertyIdCalulator.CalculatePropertyId(3, 0, IoId);
                }
                _highLevelUiControl = value;
            }
        }

        private UiControl _lowLevelUiControl;
        [XmlElement(ElementName = "LowLevel")]
        public UiControl LowLevelUiControl
        {
            get => _lowLevelUiControl;
            set
            {
                if (value != null)
                {
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(3, 0, IoId);
                    value.MaxId = PropertyIdCalulator.CalculatePropertyId(2, 0, IoId);
                }
                _lowLevelUiControl = value;
            }
        }

        private UiControl _eventOnlyUiControl;
        [XmlElement(ElementName = "EventOnly")]
        public UiControl EventOnlyUiControl
        {
            get => _eventOnlyUiControl;
            set
            {
                if (value != null)
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(4, 0, IoId);
                _eventOnlyUiControl = value;
            }
        }

        private UiControl _averagingConstantUiControl;
        [XmlElement(ElementName = "AveragingConstant")]
        public UiControl AveragingConstantUiControl
        {
            get => _averagingConstantUiControl;
            set
            {
                if (value != null)
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(5, 0, IoId);
                _averagingConstantUiControl = value;
            }
        }

        private UiControl _phoneUiControl;
        [XmlElement(ElementName = "Phone")]
        public UiControl PhoneUiControl
        {
            get => _phoneUiControl;
            set
            {
                // The Phone control uses SmsEventId minus 1000, while Text uses SmsEventId itself.
                // For example, SmsEventId 1050 gives 50 for Phone and 1050 for Text.
                if (value != null)
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, SmsEventId - 1000);
                _phoneUiControl = value;
            }
        }

        private UiControl _textUiControl;
        [XmlElement(ElementName = "Text")]
        public UiControl TextUiControl
        {
            get => _textUiControl;
            set
            {
                if (value != null)
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, SmsEventId);
                _textUiControl = value;
            }
        }

        private UiControl _canTypeUiControl;
        [XmlElement(ElementName = "CanType")]
        public UiControl CanTypeControl
        {
            get => _canTypeUiControl;
            set
            {
                // The CAN controls use slots 0 to 3 with the same IoId. These are the same
                // arguments as Priority, Operand at its default, HighLevel and LowLevel, so on one
                // item they produce the same ids.
                if (value != null)
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(0, 0, IoId);
                _canTypeUiControl = value;
            }
        }

        private UiControl _dataMaskUiControl;
        [XmlElement(ElementName = "DataMask")]
        public UiControl DataMaskControl
        {
            get => _dataMaskUiControl;
            set
            {
                if (value != null)
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(1, 0, IoId);
                _dataMaskUiControl = value;
            }
        }

        private UiControl _canIdUiControl;
        [XmlElement(ElementName = "CanId")]
        public UiControl CanIdControl
        {
            get => _canIdUiControl;
            set
            {
                if (value != null)
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(2, 0, IoId);
                _canIdUiControl = value;
            }
        }

        private UiControl _canSrcUiControl;
        [XmlElement(ElementName = "CanSrc")]
        public UiControl CanSrcControl
        {
            get => _canSrcUiControl;
            set
            {
                if (value != null)
                    value.ParameterId = PropertyIdCalulator.CalculatePropertyId(3, 0, IoId);
                _canSrcUiControl = value;
            }
        }

        /// <summary>
        /// These five attributes satisfy IVisibilityConfiguration and are stored exactly as read
        /// from XML.
        /// </summary>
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
    }
}
