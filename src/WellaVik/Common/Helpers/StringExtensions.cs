using System;

namespace WellaVik.Common.Helpers
{
    /// <summary>
    ///  Helper methods for string manipulation
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Capitalizes the first letter.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The original string with the first letter capitalized.</returns>
        public static string CapitalizeFirstLetter(this string str)
        {
            // Null and empty are returned unchanged rather than throwing, so callers can pass
            // unchecked input.
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            // ToUpper uses the current culture, so the capital letter can differ between device
            // languages.
            string firstLetter = str[0].ToString().ToUpper();
            // A one-character string needs no Substring call; the result is just the capital.
            if(str.Length == 1)
            {
                return firstLetter;
            }
            return firstLetter + str.Substring(1);
        }

        /// <summary>
        /// Compares the substring in a case-insensitive manner.
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <param name="content">The content.</param>
        public static bool ContainsInsensitive(this string subject, string content)
        {
            // An empty or null search term matches everything, including a null subject, e.g.
            // "abc".ContainsInsensitive("") is true.
            if(string.IsNullOrEmpty(content))
            {
                return true;
            }
            // A null subject is searched as empty, so it matches only an empty term.
            return (subject ?? string.Empty).IndexOf(content, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
