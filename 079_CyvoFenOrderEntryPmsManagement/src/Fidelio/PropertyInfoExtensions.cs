/*
 * Reflection helpers that move objects to and from Fidelio field values. LoadObjectValues writes
 * each DataMember property into SerializationInfo under its member name, writing enums as their
 * EnumMember text and recursing into list items with numeric suffixes. ConvertValue goes the other
 * way, turning a raw field value into the property's type.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio
{
    static class PropertyInfoExtensions
    {
        /// <summary>
        /// Returns the EnumMember text declared on the named enum field, or the enum value itself
        /// when the field has no such attribute.
        /// </summary>
        public static object GetEnumValue(this System.Reflection.PropertyInfo pi, object value)
        {
            // make the value a scalar value based on the item's supplied name
            var name = Enum.GetName(pi.PropertyType, value);
            var attrib = pi.PropertyType.GetField(name)
                .GetCustomAttribute<EnumMemberAttribute>();

            // return the string value, if it's available
            if (attrib == null)
                return value;
            else
                return attrib.Value;
        }

        /// <summary>
        /// For example, List&lt;T&gt; counts as a list, int? does not, and a plain array is not
        /// generic, so it does not count either.
        /// </summary>
        public static bool IsList(this System.Reflection.PropertyInfo pi)
        {
            // Any generic property type other than a nullable value type counts as a list.
            return pi.PropertyType.GetGenericArguments().Length > 0
                && Nullable.GetUnderlyingType(pi.PropertyType) == null;
        }

        /// <summary>
        /// Enums are found by comparing the text with each member's EnumMember value. Empty text
        /// gives null, and text that matches no member leaves the original value unconverted. Other
        /// non-bool types go through Convert.ChangeType, which throws when no conversion exists.
        /// </summary>
        public static object ConvertValue(this System.Reflection.PropertyInfo pi, Object value)
        {
            object converted = value;
            if (pi.PropertyType.IsEnum)
            {
                // convert to enum values
                Type enumType = pi.PropertyType;

                var s = value.ToString();
                if (String.IsNullOrEmpty(s))
                    return null;

                foreach (string enumStr in Enum.GetNames(enumType))
                {
                    var attrib = enumType.GetField(enumStr)
                        .GetCustomAttribute<EnumMemberAttribute>();

                    if (attrib.Value == s)
                        converted = Enum.Parse(enumType, enumStr);
                }
            }
            else if (pi.PropertyType == typeof(bool))
            {
                // convert to booleans
                var s = value.ToString();
                // "Y" and "1" are true, while "N", "0" and "" are false. Anything else goes to
                // Convert.ToBoolean, which accepts "True" or "False" in any case and throws
                // otherwise.
                switch (s)
                {
                    case "Y":
                    case "1":
                        converted = true;
                        break;
                    case "N":
                    case "0":
                    case "":
                        converted = false;
                        break;
                    default:
                        converted = Convert.ToBoolean(s);
                        break;
                }
            }
            else
            {
                // convert if possible, or just return the original item
                converted = Convert.ChangeType(value, pi.PropertyType);
            }
            return converted;
        }

        /// <summary>
        /// Only properties with DataMember are written, and the name is the attribute's Name plus
        /// the suffix.
        /// </summary>
        public static void LoadObjectValues(this SerializationInfo info, object obj, String nameSuffix = "")
        {
            foreach (var pi in obj.GetType().GetProperties())
            {
                var attrib = pi.GetCustomAttribute<System.Runtime.Serialization.DataMemberAttribute>();
                if (attrib != null)
                {

                    if (pi.IsList())
                    {
                        var values = (System.Collections.IEnumerable)pi.GetValue(obj);
                        var total = values.Cast<Object>().Count();

                        var i = 1;
                        foreach (var v in values)
                        {
                            // A suffix is added only when the list has more than one item. One
                            // item keeps the plain names, while two items give names ending in "1"
                            // and "2". An item's suffix replaces the one passed in rather than
                            // extending it.
                            var suffix = total > 1 ? i.ToString() : "";
                            info.LoadObjectValues(v, suffix);
                            i++;
                        }
                    }
                    else
                    {
                        var name = attrib.Name + nameSuffix;
                        var value = pi.GetValue(obj);
                        if (pi.PropertyType.IsEnum)
                            value = pi.GetEnumValue(value);

                        info.AddValue(name, value);
                    }
                }
            }
        }
    }
}
