/*
 * Reflection helpers for enum values: reading an attribute from the enum member, reading its
 * Description, and turning the numeric value into bytes.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace UI.Core.Helpers.Extensions
{
    public static class EnumExtensions
    {
        public static T GetAttributeOfType<T>(this Enum enumVal)
            where T : Attribute
        {
            // The value must name a declared member, because the lookup uses its name and takes
            // element zero of the result.
            var attributes = enumVal.GetType().GetMember(enumVal.ToString())[0].GetCustomAttributes(typeof(T), false);
            return (attributes.Length > 0) ? (T)attributes[0] : null;
        }

        public static string GetAttributeOfTypeDescription(this Enum enumVal)
        {
            var attribute = enumVal.GetAttributeOfType<DescriptionAttribute>();
            return attribute == null ? null : attribute.Description;
        }

        public static byte[] Value(this Enum enumValue)
        {
            // "X" pads the hex to the width of the underlying type, so an int-based value 258
            // gives "00000102" and the bytes 00 00 01 02, most significant first.
            var enumValuedString = enumValue.ToString("X");
            return Enumerable.Range(0, enumValuedString.Length)
                .Where(x => (x % 2) == 0)
                .Select(x => Convert.ToByte(enumValuedString.Substring(x, 2), 16))
                .ToArray();
        }
    }
}
