/*
 * Links loosely coupled parts in two ways. With typed messages, handlers subscribe per argument
 * type and Send runs every handler for that type. With property links, Register binds a source
 * property into a BindingMessage under an integer key, and Subscribe binds a target property to
 * that message, so values flow one way to every subscriber. A Subscribe made before its Register
 * waits in a pending list until the key appears. Each public call does its work on the dispatcher
 * thread: inline when already there, otherwise queued, and for UnRegisterAll alone also waited
 * for. The collections are therefore touched only from that thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Threading;
using System.Reflection;
using System.Linq.Expressions;
using System.Windows.Threading;

namespace UI.Core.EventMessenger
{
    /// <summary>
    /// Global interaction manager. Allows communication between different components by binding data context properties and invoking registered delegates.
    /// Classes must be registered to have actions invoked from Send method. Data context properties or delegates must be registered for property value dependent messages.
    /// Lookup key is used to link messages.
    /// </summary>
    public sealed class Messenger
    {

        #region Backing fields
        /// <summary>
        /// Handlers per argument type, keyed by the type parameter Send is called with.
        /// </summary>
        private readonly Dictionary<Type, List<RegisteredAction>> _registeredActions =
            new Dictionary<Type, List<RegisteredAction>>();
        /// <summary>
        /// Source-side messages by lookup key, one per key.
        /// </summary>
        private readonly Dictionary<int, BindingMessage> _messages = new Dictionary<int, BindingMessage>();

        /// <summary>
        /// Subscriptions whose key had no message yet; the next DoRegister binds any whose key is
        /// then present.
        /// </summary>
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        private static Messenger _messenger;
        private readonly Dispatcher _dispatcher;
        #endregion

        private Messenger(Dispatcher dispatcher)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException("dispatcher");
            }
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Throws until Initialize has run once.
        /// </summary>
        public static Messenger Instance
        {
            get
            {
                var messenger = _messenger;
                if (messenger != null) return messenger;
                throw new InvalidOperationException("The messenger has not been initialzied yet.");
            }
        }

        public static void Initialize(Dispatcher dispatcher)
        {
            // Atomically assign the messenger to the static field
            var newMessenger = new Messenger(dispatcher);
            // Only the first of any number of concurrent calls stores its instance; every later
            // call throws.
            var alreadyCreated = Interlocked.CompareExchange(ref _messenger, newMessenger, null);

            if (alreadyCreated != null)
            {
                throw new InvalidOperationException("The messenger has already been initialized");
            }
        }

        #region Action registration
        public void Subscribe<T>(Type subscriberType, Action<T> action)
        {
            if (_dispatcher.CheckAccess())
            {
                DoSubscribe(subscriberType, action);
            }
            else
            {
                _dispatcher.BeginInvoke(new Action(() => DoSubscribe(subscriberType, action)));
            }
        }

        private void DoSubscribe<T>(Type subscriberType, Action<T> action)
        {
            List<RegisteredAction> actions;

            if (!_registeredActions.TryGetValue(typeof(T), out actions))
            {
                _registeredActions[typeof(T)] = actions = new List<RegisteredAction>(1);
            }

            // The same subscriber type may add several handlers for one argument type; each is
            // kept and each runs on Send.
            actions.Add(new RegisteredAction<T>(subscriberType, action));
        }

        public void UnSubscribe<T>(Type subscriberType)
        {
            if (_dispatcher.CheckAccess())
            {
                DoUnSubscribe<T>(subscriberType);
            }
            else
            {
                // Queues the public method, which then takes the dispatcher branch and calls
                // DoUnSubscribe.
                _dispatcher.BeginInvoke(new Action(() => UnSubscribe<T>(subscriberType)));
            }
        }

        private void DoUnSubscribe<T>(Type subscriberType)
        {
            List<RegisteredAction> actions;
            if (!_registeredActions.TryGetValue(typeof(T), out actions) || actions == null)
            {
                return;
            }

            // Matches by subscriber type, so every handler any instance of that type added for T
            // is removed.
            actions.RemoveAll(x => x.SubscriberType == subscriberType);
        }
        #endregion

        #region Send
        public void Send<T>(T args)
        {
            if (_dispatcher.CheckAccess())
            {
                DoSend(args);
            }
            else
            {
                _dispatcher.BeginInvoke(new Action(() => DoSend(args)));
            }
        }

        private void DoSend<T>(T args)
        {
            List<RegisteredAction> actions;

            // Lookup uses typeof(T), so handlers registered for a base type of the argument are
            // not reached.
            if (!_registeredActions.TryGetValue(typeof(T), out actions))
            {
                return;
            }

            // Iterates a copy so a handler that subscribes or unsubscribes during delivery doesn't
            // break the loop; an exception from a handler stops delivery to the rest.
            foreach (RegisteredAction action in actions.ToList())
            {
                action.Execute(args);
            }
        }
        #endregion

        #region Register
        public void Register<T, TValue>(T target, Expression<Func<T, TValue>> expression, int lookupKey, IValueConverter valueConverter = null)
        {
            if (_dispatcher.CheckAccess())
            {
                DoRegister(target, expression, lookupKey, valueConverter);
            }
            else
            {
                _dispatcher.BeginInvoke(new Action(() => DoRegister(target, expression, lookupKey, valueConverter)));
            }
        }

        private void DoRegister<T, TValue>(T target, Expression<Func<T, TValue>> propertyExpression, int lookupKey, IValueConverter converter)
        {
            var message = new BindingMessage();

            // The expression body must be a direct property access such as x => x.Values; anything
            // else fails these casts with InvalidCastException.
            string propertyName = ((PropertyInfo)((MemberExpression)propertyExpression.Body).Member).Name;

            // OneWay from the source property into MessageObject, so source changes reach the
            // message and through it every callback.
            var binding = new Binding(propertyName)
            {
                Mode = BindingMode.OneWay,
                Source = target,
                Converter = converter,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true,
                NotifyOnValidationError = true

            };
            BindingOperations.SetBinding(message, Message.MessageObjectProperty, binding);
            // Replaces a message already stored under this key; callbacks bound to the old message
            // stay on it.
            _messages[lookupKey] = message;

            // Each pending subscription is tried against the stored keys; bound ones are only
            // marked here and removed after the loop, since the list can't change while it is
            // enumerated.
            foreach (Subscription subscription in _subscriptions)
            {
                if (Register(subscription))
                {
                    subscription.Subscribed = true;
                }
            }

            _subscriptions.RemoveAll(x => x.Subscribed);
        }

        private bool Register(Subscription subscription)
        {
            BindingMessage message;
            // False when no message has the subscription's key yet, which leaves it pending.
            if (!_messages.TryGetValue(subscription.LookupKey, out message))
            {
                return false;
            }

            return SetBinding(message, subscription.Target, subscription.PropertyInfo, subscription.ValueConverter,
                              subscription.ValueConverterParameter);
        }

        private static bool SetBinding(BindingMessage message, object target, PropertyInfo propertyInfo, IValueConverter valueConverter = null, object valueConverterParameter = null)
        {
            // OneWayToSource, so values written to the callback's Callback property are pushed
            // into the target's property.
            var binding = new Binding(propertyInfo.Name)
            {
                Mode = BindingMode.OneWayToSource,
                Source = target,
                Converter = valueConverter,
                ConverterParameter = valueConverterParameter,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true,
                NotifyOnValidationError = true
            };

            var callback = new MessageBindingCallback();
            BindingOperations.SetBinding(callback, MessageBindingCallback.CallbackProperty, binding);
            message.Callbacks.Add(callback);

            var bindingExpression = BindingOperations.GetBindingExpression(callback, MessageBindingCallback.CallbackProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateTarget();
            }

            // Gives the new subscriber the message's current value at once instead of waiting for
            // the next change.
            callback.Callback = message.MessageObject;

            // Always true, so Register's result only reflects whether the key exists.
            return true;
        }
        #endregion

        #region Clear all bindings
        public void UnRegisterAll()
        {
            // This method must be called synchronously instead of asynchronous call 
            // so we wouldn't accidentally try to use cleared data.
            if (_dispatcher.CheckAccess())
            {
                DoUnRegisterAll();
            }
            else
            {
                _dispatcher.Invoke(new Action(DoUnRegisterAll));
            }
        }

        private void DoUnRegisterAll()
        {
            // Copied before clearing so the messages can still be walked. Only the callbacks'
            // bindings are cleared; each message's binding to its source stays, and typed handlers
            // are untouched.
            BindingMessage[] bindings = _messages.Values.ToArray();
            _messages.Clear();

            foreach (BindingMessage message in bindings)
            {
                foreach (MessageBindingCallback callback in message.Callbacks)
                {
                    BindingOperations.ClearAllBindings(callback);
                }

                message.Callbacks.Clear();
            }

            _subscriptions.Clear();
        }

        public void Subscribe<T, K>(
            T target,
            Expression<Func<T, K>> propertyExpression,
            int lookupKey,
            IValueConverter valueConverter = null,
            object valueConverterParameter = null)
        {
            if (_dispatcher.CheckAccess())
            {
                DoSubscribe(target, propertyExpression, lookupKey, valueConverter, valueConverterParameter);
            }
            else
            {
                _dispatcher.BeginInvoke(
                    new Action(() => DoSubscribe(target, propertyExpression, lookupKey, valueConverter,
                                                 valueConverterParameter)));
            }
        }

        private void DoSubscribe<T, K>(
            T target,
            Expression<Func<T, K>> propertyExpression,
            int lookupKey,
            IValueConverter valueConverter,
            object valueConverterParameter)
        {
            var mex = (MemberExpression)propertyExpression.Body;
            var propertyInfo = (PropertyInfo)mex.Member;

            BindingMessage message;
            // Binds at once when a message exists; otherwise the subscription waits for a Register
            // with this key.
            if (_messages.TryGetValue(lookupKey, out message) && message != null)
            {
                SetBinding(
                    message,
                    target,
                    propertyInfo,
                    valueConverter,
                    valueConverterParameter);
                return;
            }

            _subscriptions.Add(new Subscription(target, propertyInfo, lookupKey, valueConverter,
                valueConverterParameter));
        }


        public void UnRegisterUnbinded()
        {
            if (_dispatcher.CheckAccess())
            {
                DoUnRegisterUnbinded();
            }
            else
            {
                _dispatcher.BeginInvoke(new Action(DoUnRegisterUnbinded));
            }
        }
        /// <summary>
        /// Drops messages no subscriber is bound to and clears their source binding. Keys are
        /// collected first because the dictionary can't change during enumeration.
        /// </summary>
        private void DoUnRegisterUnbinded()
        {
            HashSet<int> removalCandidates = new HashSet<int>();
            foreach (KeyValuePair<int, BindingMessage> message in _messages)
            {
                BindingMessage bindingMessage = message.Value;
                if (bindingMessage.Callbacks.Count != 0) continue;

                removalCandidates.Add(message.Key);
                BindingOperations.ClearAllBindings(bindingMessage);
            }

            foreach (int candidate in removalCandidates)
            {
                _messages.Remove(candidate);
            }
        }
        #endregion

        #region Subscription control across controls
        /// <summary>
        /// Data of a pending subscription; Subscribed marks it for removal once DoRegister has
        /// bound it.
        /// </summary>
        private sealed class Subscription
        {
            private readonly object _target;
            private readonly PropertyInfo _propertyInfo;
            private readonly int _lookupKey;
            private readonly IValueConverter _valueConverter;
            private readonly object _valueConverterParameter;

            public Subscription(
                object target,
                PropertyInfo propertyInfo,
                int lookupKey,
                IValueConverter valueConverter,
                object valueConverterParameter)
            {
                _target = target;
                _propertyInfo = propertyInfo;
                _lookupKey = lookupKey;
                _valueConverter = valueConverter;
                _valueConverterParameter = valueConverterParameter;
            }

            public object Target
            {
                get { return _target; }
            }

            public PropertyInfo PropertyInfo
            {
                get { return _propertyInfo; }
            }

            public int LookupKey
            {
                get { return _lookupKey; }
            }

            public IValueConverter ValueConverter
            {
                get { return _valueConverter; }
            }

            public object ValueConverterParameter
            {
                get { return _valueConverterParameter; }
            }

            public bool Subscribed { get; set; }
        }
        #endregion
    }

    /// <summary>
    /// Non-generic base so handlers of different argument types fit in one dictionary of lists.
    /// </summary>
    public abstract class RegisteredAction
    {
        private readonly Type _subscriberType;

        protected RegisteredAction(Type subscriberType)
        {
            _subscriberType = subscriberType;
        }

        public Type SubscriberType
        {
            get { return _subscriberType; }
        }

        public abstract void Execute(object args);
    }

    public sealed class RegisteredAction<T> : RegisteredAction
    {
        private readonly Action<T> _action;

        public RegisteredAction(Type subscriberType, Action<T> action)
            : base(subscriberType)
        {
            _action = action;
        }

        public override void Execute(object args)
        {
            // DoSend passes only arguments looked up by typeof(T), so this cast matches the stored
            // handler's type.
            _action((T)args);
        }
    }
}
