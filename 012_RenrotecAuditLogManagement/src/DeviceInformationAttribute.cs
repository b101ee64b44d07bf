/*
 * Attaches two strings to any target; the enums here store their member name and a display label.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace Renrotec.AuditLogManagement
{
    [AttributeUsage(AttributeTargets.All)]
    public class DeviceInformationAttribute : DescriptionAttribute
    {
        public DeviceInformationAttribute(string description, string value)
        {
            Description = description;
            Value = value;
        }

        /// <summary>
        /// Hides the inherited Description, so read it through this type to get the value set here.
        /// </summary>
        public string Description { get; set; }
        public string Value { get; set; }
    }
}
