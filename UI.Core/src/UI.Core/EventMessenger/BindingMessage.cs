/*
 * Fans a bound value out to any number of callback objects: each change of MessageObject is
 * written to every callback's Callback property, whose OneWayToSource binding then pushes it into
 * a subscriber's property.
 */
using System.Collections.Generic;
using System.Windows;

namespace UI.Core.EventMessenger
{
    public sealed class BindingMessage : Message
    {
        private readonly List<MessageBindingCallback> _callbacks;

        public BindingMessage()
        {
            this._callbacks = new List<MessageBindingCallback>();
        }

        public List<MessageBindingCallback> Callbacks
        {
            get { return this._callbacks; }
        }

        protected override void MessageObjectChanged(DependencyPropertyChangedEventArgs e)
        {
            foreach (MessageBindingCallback callback in this.Callbacks)
            {
                callback.Callback = e.NewValue;
            }
        }
    }
}
