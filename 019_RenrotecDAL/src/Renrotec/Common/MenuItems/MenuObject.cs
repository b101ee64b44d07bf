/*
 * Abstract serializable base with fields its subclasses share: a Guid Id, Name, Description, an
 * int Order, and who created and last modified it, and when.
 */
using System;

namespace Renrotec.Common.MenuItems
{
    [Serializable]
    public abstract class MenuObject
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime ModifiedDate { get; set; }
        public Guid ModifiedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid CreatedBy { get; set; }
        public int Order { get; set; }
    }
}
