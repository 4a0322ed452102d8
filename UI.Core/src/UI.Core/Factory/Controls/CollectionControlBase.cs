/*
 * Keeps a selectable item collection for a control together with a list of values the control may
 * take, and resets the control's Property to its default when its current value falls outside that
 * list. Replacing Collection rebuilds AllowedValues from the items' Value fields and then pushes a
 * value back into Property. AddAllowedValue and RemoveAllowedValue let subclasses keep the list in
 * step with single item changes.
 */
namespace UI.Core.Factory.Controls
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using global::UI.Core.Factory.DynamicProperties;
    using global::UI.Core.Helpers.Types;

    public abstract class CollectionControlBase<T> : LabeledControlBase
    {
        private List<T> _allowedValues;

        private ObservableCollection<SelectableDynamicPropertyBase<T>> _collection;

        /// <summary>
        /// Property is still null here, so the Collection setter only builds the lists and skips
        /// any value update.
        /// </summary>
        protected CollectionControlBase()
        {
            this.Collection = new ObservableCollection<SelectableDynamicPropertyBase<T>>();
            this.AllowedValues = new List<T>();
        }

        public List<T> AllowedValues
        {
            get => this._allowedValues;
            set => this.SetProperty(ref this._allowedValues, value);
        }

        public ObservableCollection<SelectableDynamicPropertyBase<T>> Collection
        {
            get => this._collection;
            set
            {
                // The current value is read before the swap so it can be re-applied once the new
                // items are in place; with an empty or null collection the value is set to 0
                // instead.
                object previousValue = null;
                if (this.Property != null)
                {
                    previousValue = this.Property.GetValue();
                }

                this.SetProperty(ref this._collection, value);
                this.AllowedValues = this._collection?.Select(x => x.Value).ToList() ?? new List<T>();
                if (this.Property != null)
                {
                    if (this._collection != null && this._collection.Count > 0)
                    {
                        this.Property.UpdateValue(previousValue);
                    }
                    else
                    {
                        this.Property.UpdateValue(0);
                    }
                }
            }
        }

        public void AddAllowedValue(object value)
        {
            if (value == null)
            {
                return;
            }

            this.AllowedValues.Add(ObjectToValue(value));
        }

        public void RemoveAllowedValue(object value)
        {
            if (value == null)
            {
                return;
            }

            this.AllowedValues.Remove(ObjectToValue(value));
        }

        /// <summary>
        /// Property must already be assigned; its value is converted to T before the check.
        /// </summary>
        public override void UpdateAllowed()
        {
            if (!this.ValidateAllowed(ObjectToValue(this.Property.GetValue())))
            {
                this.ResetToDefault();
            }
        }

        /// <summary>
        /// An empty list allows every value. For example, with AllowedValues {1, 2, 5} a value of 3
        /// fails, and UpdateAllowed then calls ResetToDefault.
        /// </summary>
        private bool ValidateAllowed(T value)
        {
            if (this.AllowedValues.Count == 0)
            {
                return true;
            }

            return this.AllowedValues.Contains(value);
        }

        private static T ObjectToValue(object value)
        {
            return TypeConverter.Convert<T>(value);
        }
    }
}
