/*
 * Reads attributes attached to enum members, mainly DescriptionAttribute, so that an enum value
 * can be shown by its description text.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Renrotec.PaymentProcessor.Adapter.Shift4
{
    public static class EnumExtensions
    {
        public static T GetAttribute<T>(this Enum value)
            where T : Attribute
        {
            var type = value.GetType();
            // An undefined value such as (SomeEnum)99 becomes "99" through ToString. No member has
            // that name, so GetMember returns an empty array and the method returns null.
            var memInfo = type.GetMember(value.ToString());
            if (memInfo.Length == 0)
            {
                return null;
            }
            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            return attributes.Length > 0 ? (T)attributes[0] : null;
        }

        public static string GetDescription(this Enum value)
        {
            var attribute = value.GetAttribute<DescriptionAttribute>();

            if (attribute != null)
            {
                return attribute.Description;
            }

            // Falls back to the member name, or to the number for an undefined value.
            return value.ToString();
        }
    }
}
