/*
 * Pairs a test on a value with a function that gives the value to store instead when the test
 * matches.
 */
using System;

namespace UI.Core.Factory.DynamicProperties
{
    public class PropertyValidationRule<T>
    {
        public Predicate<T> Predicate { get; }
        public Func<T, T> ValidValueCallback { get; }

        public PropertyValidationRule(Predicate<T> predicate, Func<T, T> validValueCallback)
        {
            Predicate = predicate;
            ValidValueCallback = validValueCallback;
        }
    }
}
