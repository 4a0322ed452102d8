/*
 * Runs an action on a non-null reference and returns that reference so calls can chain; for null
 * the action is skipped and null is returned.
 */
using System;

namespace UI.Core.Helpers.Extensions
{
    public static class LinqExtensions
    {
        public static T IfNotNull<T>(this T item, Action<T> action) where T : class
        {
            if (item == null)
            {
                return default(T);
            }

            action(item);
            return item;
        }
    }
}
