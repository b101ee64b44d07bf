/*
 * Extension helpers that read attributes such as DescriptionAttribute from enum members and strip
 * spaces from strings, plus a private helper that adds a creation timestamp to a parsed XML
 * response dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Renrotec.PaymentProcessor.Adapter.TSYS;

namespace Renrotec.Common.Utils
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Gets an attribute on an enum field value
        /// </summary>
        /// <typeparam name="T">The type of the attribute you want to retrieve</typeparam>
        /// <param name="value">The enum value</param>
        /// <returns>The attribute of type T that exists on the enum value</returns>
        public static T GetAttribute<T>(this Enum value)
            where T : Attribute
        {
            if (value == null)
                return null;

            // The member is looked up by the value's name. A value with no single matching member,
            // such as a combined flags value whose ToString is "A, B" or an undefined number,
            // therefore yields null.
            var list = value.GetType().GetMember(value.ToString());
            if (list.Length == 0)
                return null;

            var attribs = list[0].GetCustomAttributes(typeof(T), false);

            return attribs.Length > 0 ? (T)attribs[0] : null;
        }

        public static string GetDescription(this Enum value)
        {
            if (value == null)
                return null;

            DescriptionAttribute attribute = GetAttribute<DescriptionAttribute>(value);

            if (attribute != null)
                return attribute.Description;

            // Falls back to the member name when no DescriptionAttribute is present.
            return value.ToString();
        }


        public static string removeSpace(this string data)
        {
            if (data == null)
                return null;

            // Only the ordinary space character is removed; tabs and other whitespace stay.
            return data.Replace(" ", "");
        }

        private static Dictionary<string, string> ParseResponse(string xmlResponse, DateTime timeStampCreated)
        {
            Dictionary<string, string> orderMessageResponseDict = XMLHelper.ParseXMLResponse(xmlResponse);

            // Dictionary.Add throws ArgumentException if the parsed response already has a
            // TimeStampCreated key. The timestamp uses the invariant culture, so its format does
            // not vary with the machine's locale.
            orderMessageResponseDict.Add("TimeStampCreated", timeStampCreated.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return orderMessageResponseDict;
        }
    }
}
