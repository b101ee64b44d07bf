/*
 * Turns an enum type into a map from integer value to display text. The text comes from a
 * DisplayNameAttribute on the member, or from the member name when there is none, and the generic
 * helper builds this map once per instance and answers lookups from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Renrotec.DAL
{
    public class DisplayNameAttribute : Attribute
    {
        public string Name { get; set; }
    }

    public class DisplayNameAttributeHelper<T>
    {
        private Dictionary<int, string> pairs;

        public static Dictionary<int, string> GetListItems(Type enumType)
        {
            if (!enumType.IsEnum)
            {
                throw new ApplicationException("GetListItems does not support non-enum types");
            }

            Dictionary<int, string> items = new Dictionary<int, string>();
            // Each public static field is one enum member, and the int cast needs an int-backed
            // enum. For example, Red = 1 named "Crimson" gives (1, "Crimson"), while Blue = 2 with
            // no attribute gives (2, "Blue").
            var pairs = from f in enumType.GetFields(BindingFlags.GetField | BindingFlags.Static | BindingFlags.Public)
                        let value = (int)f.GetValue(null)
                        let name = Enum.GetName(enumType, value)
                        let displayName = from attr in f.GetCustomAttributes(true)
                                          where attr is DisplayNameAttribute
                                          select ((DisplayNameAttribute)attr).Name
                        select new { value, name, displayName = displayName.Any() ? displayName.Last() : name };

            // An alias (a second name for a value) keeps the first name's display name.
            foreach (var pair in pairs.Where(p => !items.ContainsKey(p.value)))
            {
                // The query is deferred, so the ContainsKey filter sees entries added in earlier
                // passes of this loop.
                items.Add(pair.value, pair.displayName);
            }

            return items;
        }

        public DisplayNameAttributeHelper()
        {
            pairs = GetListItems(typeof(T));
        }

        public string GetDisplayName(int value)
        {
            if (pairs.ContainsKey(value))
                return pairs[value];

            // An unknown value gives an empty string rather than an exception.
            return String.Empty;
        }
    }
}
