/*
 * Bindable model that groups the label and input controls making up one I/O tracking entry,
 * together with its numeric ids, status value, visibility and disabled flag. Every property setter
 * goes through SetProperty, so replacing any of them raises a change notification. The contained
 * controls keep their own values and rules.
 */
namespace UI.Core.Factory.Controls
{
    using System.Windows;
    using Jalterex.WPF.Base;

    /// <summary>
    /// Derives from Model rather than ControlBase, so its Visibility and Disabled are plain
    /// bindable flags: making the item visible does not call UpdateAllowed on the contained
    /// controls.
    /// </summary>
    public class IoTrackItem : Model
    {
        private LabelControl _name;

        private int _ioId;

        private LabelControl _units;

        private int _smsEventId;

        private bool _statusAvaliable;

        /// <summary>
        /// Typed as object, so any status value can be stored and bound without conversion.
        /// </summary>
        private object _statusValue;

        private StateSwitchControl _priority;

        private StateSwitchControl _canType;

        /// <summary>
        /// Operand and Phone are ComboBoxControls, so each checks its selected value against its
        /// own AllowedValues when that control's Visibility is set to Visible.
        /// </summary>
        private ComboBoxControl _operand;

        private DoubleUpDownControl _highLevel;

        private DoubleUpDownControl _lowLevel;

        private BitMaskControl _dataMask;

        private StateSwitchControl _eventOnly;

        private TextBoxControl _canid;

        private DoubleUpDownControl _averagingConstant;

        private ComboBoxControl _phone;

        private TextBoxControl _text;

        private StateSwitchControl _canSrc;

        /// <summary>
        /// This is only the item's own visibility; each contained control keeps a separate
        /// Visibility of its own.
        /// </summary>
        private Visibility _visibility;

        private bool _disabled;

        public LabelControl Name
        {
            get => this._name;
            set => this.SetProperty(ref this._name, value);
        }

        /// <summary>
        /// IoId and SmsEventId are plain ints stored as given, with no range check.
        /// </summary>
        public int IoId
        {
            get => this._ioId;
            set => this.SetProperty(ref this._ioId, value);
        }

        public LabelControl Units
        {
            get => this._units;
            set => this.SetProperty(ref this._units, value);
        }

        public int SmsEventId
        {
            get => this._smsEventId;
            set => this.SetProperty(ref this._smsEventId, value);
        }

        /// <summary>
        /// StatusAvaliable and StatusValue are set independently; nothing here ties the flag to
        /// whether StatusValue holds a value.
        /// </summary>
        public bool StatusAvaliable
        {
            get => this._statusAvaliable;
            set => this.SetProperty(ref this._statusAvaliable, value);
        }

        public object StatusValue
        {
            get => this._statusValue;
            set => this.SetProperty(ref this._statusValue, value);
        }

        public StateSwitchControl Priority
        {
            get => this._priority;
            set => this.SetProperty(ref this._priority, value);
        }

        public StateSwitchControl CanType
        {
            get => this._canType;
            set => this.SetProperty(ref this._canType, value);
        }

        public ComboBoxControl Operand
        {
            get => this._operand;
            set => this.SetProperty(ref this._operand, value);
        }

        public DoubleUpDownControl HighLevel
        {
            get => this._highLevel;
            set => this.SetProperty(ref this._highLevel, value);
        }

        public DoubleUpDownControl LowLevel
        {
            get => this._lowLevel;
            set => this.SetProperty(ref this._lowLevel, value);
        }

        public BitMaskControl DataMask
        {
            get => this._dataMask;
            set => this.SetProperty(ref this._dataMask, value);
        }

        public StateSwitchControl EventOnly
        {
            get => this._eventOnly;
            set => this.SetProperty(ref this._eventOnly, value);
        }

        public TextBoxControl CanId
        {
            get => this._canid;
            set => this.SetProperty(ref this._canid, value);
        }

        public DoubleUpDownControl AveragingConstant
        {
            get => this._averagingConstant;
            set => this.SetProperty(ref this._averagingConstant, value);
        }

        public ComboBoxControl Phone
        {
            get => this._phone;
            set => this.SetProperty(ref this._phone, value);
        }

        public TextBoxControl Text
        {
            get => this._text;
            set => this.SetProperty(ref this._text, value);
        }

        public StateSwitchControl CanSrc
        {
            get => this._canSrc;
            set => this.SetProperty(ref this._canSrc, value);
        }

        public Visibility Visibility
        {
            get => this._visibility;
            set => this.SetProperty(ref this._visibility, value);
        }

        /// <summary>
        /// Setting Disabled here does not change the Disabled flags of the contained controls.
        /// </summary>
        public bool Disabled
        {
            get => this._disabled;
            set => this.SetProperty(ref this._disabled, value);
        }
    }
}
