/*
 * Marks a property or field, at most once, with an optional join table name held in Name;
 * overriding members inherit the mark.
 */
using System;

namespace Renrotec.Integration.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class JoinTablePropertyAttribute : Attribute
    {
        public string Name { get; set; }
        public JoinTablePropertyAttribute() { }
        public JoinTablePropertyAttribute(string name)
        {
            this.Name = name;
        }
    }
}
