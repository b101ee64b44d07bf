using System;

namespace Renrotec.Integration.Attributes
{
    /// <summary>
    /// Names the join table behind a collection property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class JoinTableAttribute : Attribute
    {
        public string Name { get; set; }
        public JoinTableAttribute() { }
        public JoinTableAttribute(string name)
        {
            this.Name = name;
        }
    }
}
