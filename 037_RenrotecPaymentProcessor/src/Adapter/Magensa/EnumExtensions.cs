/*
 * Reads attributes placed on enum members through reflection, so GetDescription can return the
 * text of a value's DescriptionAttribute or fall back to the value's name.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Renrotec.PaymentProcessor.Adapter.Magensa
{
    public static class EnumExtensions
    {
        public static T GetAttribute<T>(this Enum value) where T : Attribute
        {
            // An undefined number or a combined flags value has no member with that ToString name,
            // so member is null and no attribute is found.
            var member = value
                    .GetType()
                    .GetMember(value.ToString())
                    .FirstOrDefault();

            if (member == null)
            {
                return null;
            }

            return (T)member
                    .GetCustomAttributes(typeof(T), false)
                    .FirstOrDefault();
        }
        
        public static string GetDescription(this Enum value)
        {
            DescriptionAttribute attribute = GetAttribute<DescriptionAttribute>(value);

            if (attribute != null)
            {
                return attribute.Description;
            }

            return value.ToString();
        }
    }
}
