/*
 * Splits a camel-case string into words, treating digits and other non-lowercase characters as
 * word starts; null or empty input gives an empty string.
 */
using System;
using System.Text.RegularExpressions;

namespace Renrotec.OrderManagement.Extensions
{
    public static class StringExtension
    {
        public static string SplitCamelCase(this string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                return "";
            }
            str = str.Trim().Replace(" ", String.Empty);
            // Spaces are removed first, then two passes insert them. "HTMLParser" becomes "HTML
            // Parser" in the first pass, and "orderTotal2" becomes "order Total2" and then "order
            // Total 2" in the second.
            return Regex.Replace(
                Regex.Replace(
                    str,
                    @"(\P{Ll})(\P{Ll}\p{Ll})",
                    "$1 $2"),
                @"(\p{Ll})(\P{Ll})",
                "$1 $2");
        }
    }
}
