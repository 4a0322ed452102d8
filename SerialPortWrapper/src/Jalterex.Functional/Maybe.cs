using System;

namespace Jalterex.Functional
{
    /// <summary>
    /// default(Maybe&lt;T&gt;) and a Maybe converted from null both report HasNoValue, and reading
    /// Value then throws.
    /// </summary>
    public struct Maybe<T>
    {
        private readonly T _value;

        private Maybe(T value)
        {
            _value = value;
        }

        public bool HasNoValue => _value == null;

        public T Value
        {
            get
            {
                if (HasNoValue)
                {
                    throw new InvalidOperationException("Maybe has no value.");
                }

                return _value;
            }
        }

        public static implicit operator Maybe<T>(T value)
        {
            return new Maybe<T>(value);
        }
    }
}
