/*
 * Holds one value for one subscriber: the messenger binds Callback OneWayToSource to a
 * subscriber's property, so every value a BindingMessage writes here lands in that property.
 * Callback binds two-way by default and updates its source immediately.
 */
namespace UI.Core.EventMessenger
{
    using System.Windows;
    using System.Windows.Data;

    public sealed class MessageBindingCallback : DependencyObject
    {
        public static readonly DependencyProperty CallbackProperty =
            DependencyProperty.Register(
                "Callback",
                typeof(object),
                typeof(MessageBindingCallback),
                new FrameworkPropertyMetadata(null)
                {
                    BindsTwoWayByDefault = true,
                    DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });

        public object Callback
        {
            get { return GetValue(CallbackProperty); }
            set { SetValue(CallbackProperty, value); }
        }
    }
}
