/*
 * Base for controls that show a list of dynamic properties. It re-announces the whole Values
 * collection whenever an item in it raises PropertyChanged, so bindings to Values refresh on item
 * edits as well as on additions.
 */
namespace UI.Core.Factory.Controls
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using global::UI.Core.Factory.DynamicProperties;
    using Jalterex.WPF.Base;

    public abstract class ListControlBase<T> : LabeledControlBase where T : DynamicPropertyBase
    {
        private readonly PropertyChangedEventHandler _notifyValuesPropertyChanged;

        private ObservableCollection<T> _values;

        protected ListControlBase()
        {
            // Kept as one delegate instance so the -= below detaches exactly the handler that +=
            // attached.
            this._notifyValuesPropertyChanged = (a, b) => { this.Update(); };

            this.Values = new ObservableCollection<T>();
            this._values.CollectionChanged += this.Values_CollectionChanged;
        }

        public ObservableCollection<T> Values
        {
            get => this._values;
            set
            {
                // The old collection is unhooked before the swap, so it stops forwarding changes
                // to this control.
                ObservableCollection<T> values = this._values;
                if (values != null)
                {
                    values.CollectionChanged -= this.Values_CollectionChanged;
                }

                this.SetProperty(ref this._values, value);
                if (value != null)
                {
                    value.CollectionChanged += this.Values_CollectionChanged;
                }
            }
        }

        private void Values_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Add)
            {
                return;
            }

            foreach (BindableBase value in e.NewItems)
            {
                if (value != null)
                {
                    // Removing the handler first keeps a single subscription when the same item is
                    // added more than once.
                    value.PropertyChanged -= this._notifyValuesPropertyChanged;
                    value.PropertyChanged += this._notifyValuesPropertyChanged;
                }
            }
        }

        public void Update()
        {
            // Raises a change for Values itself, so listeners read the collection again.
            this.OnPropertyChanged(nameof(Values));
        }
    }
}
