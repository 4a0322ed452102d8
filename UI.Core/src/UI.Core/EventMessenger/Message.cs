/*
 * Base for messenger messages: a dependency object with one bindable value, MessageObject. The
 * property binds two-way by default and updates its source on every change. Its change callback
 * passes each new value to the instance's own MessageObjectChanged, so subclasses react to every
 * value that arrives through a binding or a direct set.
 */
namespace UI.Core.EventMessenger
{
    using System.Windows;

    public abstract class Message : DependencyObject
    {
        public static readonly DependencyProperty MessageObjectProperty =
            DependencyProperty.Register(
                "MessageObject",
                typeof(object),
                typeof(BindingMessage),
                new FrameworkPropertyMetadata(
                    null,
                    OnMessageObjectChanged)
                {
                    BindsTwoWayByDefault = true,
                    DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                });

        private static void OnMessageObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var message = d as Message;
            if (message != null)
            {
                message.MessageObjectChanged(e);
            }
        }

        protected abstract void MessageObjectChanged(DependencyPropertyChangedEventArgs e);

        public object MessageObject
        {
            get { return GetValue(MessageObjectProperty); }
            set { SetValue(MessageObjectProperty, value); }
        }
    }
}
