/*
 * Base view model for generated controls. It holds the dynamic Property that stores the control's
 * value, plus validation, visibility, disabled and read-only state. Value access goes through
 * Property, and making the control visible lets subclasses re-check allowed values through
 * UpdateAllowed.
 */
using UI.Core.Factory.DynamicProperties;
using System.Diagnostics.CodeAnalysis;

namespace UI.Core.Factory.Controls
{
    using System.Windows;
    using global::UI.Core.EventMessenger;

    public abstract class ControlBase : Jalterex.WPF.Base.ViewModel
    {
        private UI.Core.Factory.DynamicProperties.DynamicPropertyBase _property;

        private string _validationRule;

        private Visibility _visibility;

        private bool _disabled;

        private bool _readOnly;

        public abstract Configuration.Generator.Conventions.ControlType ControlType { get; }

        public virtual void UpdateAllowed()
        {
        }

        public DynamicPropertyBase Property
        {
            get => this._property;
            // PropertyInitialized is passed to SetProperty as a callback, so subclasses that
            // override it can react to the assigned Property.
            set => this.SetProperty(ref this._property, value, this.PropertyInitialized);
        }

        public string ValidationRule
        {
            get => this._validationRule;
            set => this.SetProperty(ref this._validationRule, value);
        }

        public Visibility Visibility
        {
            get => this._visibility;
            set
            {
                this.SetProperty(ref this._visibility, value);

                // This is checked after the assignment, so setting Visible again still runs
                // UpdateAllowed. The field starts as Visible, the enum's default, without this
                // setter running.
                if (this._visibility == Visibility.Visible)
                {
                    this.UpdateAllowed();
                }
            }
        }

        public bool Disabled
        {
            get => this._disabled;
            set => this.SetProperty(ref this._disabled, value);
        }

        public bool ReadOnly
        {
            get => this._readOnly;
            set => this.SetProperty(ref this._readOnly, value);
        }

        /// <summary>
        /// These four methods delegate to Property, which must be assigned before any of them is
        /// called.
        /// </summary>
        public void CommitValue(object value)
        {
            this.Property.CommitValue(value);
        }

        public void UpdateValue(object value)
        {
            this.Property.UpdateValue(value);
        }

        public object GetModelValue()
        {
            return this.Property.GetValue();
        }

        public void ResetToDefault()
        {
            this.Property.ResetToDefault();
        }

        public virtual void PropertyInitialized()
        {

        }
    }
}
