/*
 * Holds one typed configuration value together with a default and a committed value. Every write
 * to Value runs the validation rules, and the first rule that matches replaces the value. The
 * result then goes to each dependency callback before it is stored. Incoming objects are coerced
 * to T and passed through the instance's Converter, and GetValue converts back the other way.
 */
using System;
using System.Collections.ObjectModel;
using UI.Core.Converters.ConfigurationConverters;
using UI.Core.Helpers.Types;

namespace UI.Core.Factory.DynamicProperties
{
    public abstract partial class DynamicPropertyBase<T> : DynamicPropertyBase, IEquatable<DynamicPropertyBase<T>>
    {
        private T _value;
        private T _defaultValue;
        private T _oldValue;
        /// <summary>
        /// Rules are checked in insertion order, and only the first rule whose predicate matches is
        /// applied.
        /// </summary>
        public ObservableCollection<PropertyValidationRule<T>> ValidationRules { get; }
        public ObservableCollection<Action<object>> Dependencies { get; }
        private readonly DefaultConverter _defaultConverter = new DefaultConverter();

        public T Value
        {
            get => _value;
            set
            {
                // With a low-clamp rule and then a high-clamp rule for bounds 0 and 10, setting 15
                // skips the first rule, matches the second and stores 10.
                foreach (var rule in ValidationRules)
                {
                    if (rule.Predicate(value))
                    {
                        value = rule.ValidValueCallback(value);
                        break;
                    }
                }
                // Dependencies receive the adjusted value, and they run before the field changes.
                foreach (var dependency in Dependencies)
                {
                    dependency(value);
                }

                SetProperty(ref _value, value);
            }
        }
        public T DefaultValue
        {
            get => _defaultValue;
            set
            {
                // Adjusted by the same rules as Value, but no dependency is called.
                foreach (var rule in ValidationRules)
                {
                    if (rule.Predicate(value))
                    {
                        SetProperty(ref _defaultValue, rule.ValidValueCallback(value));
                        return;
                    }
                }

                SetProperty(ref _defaultValue, value);
            }
        }

        public override void AddDependency(Action<object> dependency)
        {
            Dependencies.Add(dependency);
        }

        public T OldValue
        {
            get => _oldValue;
            set
            {
                foreach (var rule in ValidationRules)
                {
                    if (rule.Predicate(value))
                    {
                        SetProperty(ref _oldValue, rule.ValidValueCallback(value));
                        return;
                    }
                }

                foreach (var dependency in Dependencies)
                {
                    dependency(value);
                }
                SetProperty(ref _oldValue, value);
            }
        }

        /// <summary>
        /// Uses object.Equals on the boxed values, so Commit, which copies Value into OldValue,
        /// makes this false.
        /// </summary>
        public override bool WasModified => !Equals(Value, OldValue);

        protected DynamicPropertyBase()
        {
            ValidationRules = new ObservableCollection<PropertyValidationRule<T>>();
            Dependencies = new ObservableCollection<Action<object>>();
            // Each instance starts with its own DefaultConverter until Converter is replaced.
            Converter = _defaultConverter;
        }

        public override void ResetToDefault()
        {
            // Goes through the Value setter, so the default is converted, validated and passed to
            // dependencies like any other write.
            Value = (T)Converter.ConvertTo(DefaultValue);
            OnPropertyChanged(nameof(ResetToDefault));
        }

        public override void ResetToDefault(object newDefaultValue)
        {
            // The new default is coerced to T and validated before the reset applies it.
            DefaultValue = (T)TypeConverter.Convert(typeof(T), newDefaultValue);
            ResetToDefault();
        }

        public override object GetValue()
        {
            return Converter.ConvertBack(Value);
        }

        public override void UpdateValue(object value)
        {
            var converted = (T)TypeConverter.Convert(typeof(T), value);
            // Order matters: raw input is first coerced to T, then passed through Converter, and
            // then validated by the setter.
            Value = (T)Converter.ConvertTo(converted);
        }

        public override void Commit() => OldValue = Value;

        public override void CommitValue(object value)
        {
            var converted = (T)TypeConverter.Convert(typeof(T), value);
            // Value and OldValue receive the same converted value, so WasModified reads false
            // right afterwards.
            var updatedValue = (T)Converter.ConvertTo(converted);
            Value = updatedValue;
            OldValue = updatedValue;
        }
    }

    /// <summary>
    /// Non-generic base that lets callers hold any property by its Id and Converter and drive it
    /// through object-typed members.
    /// </summary>
    public abstract class DynamicPropertyBase : Jalterex.WPF.Base.Model
    {
        private int _id;
        private IConfigurationConverter _converter;

        public int Id { get => _id; set => SetProperty(ref _id, value); }
        public IConfigurationConverter Converter { get => _converter; set => SetProperty(ref _converter, value); }

        public abstract void AddDependency(Action<object> dependency);

        public abstract object GetValue();

        public abstract void ResetToDefault();
        public abstract void ResetToDefault(object defaultValue);

        public abstract void Commit();
        public abstract void CommitValue(object value);

        public abstract void UpdateValue(object value);

        public abstract bool WasModified { get; }

    }
}
