/*
 * Returns a copy of a string with one character replaced; null input returns null, and an index
 * outside the string throws.
 */
namespace UI.Core.Helpers.Extensions
{
    public static class StringExtensions
    {
        public static string ReplaceAt(this string input, int index, char newChar)
        {
            if (input == null)
            {
                return null;
            }

            char[] chars = input.ToCharArray();
            chars[index] = newChar;
            return new string(chars);
        }
    }
}
