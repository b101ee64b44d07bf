/*
 * Holds one system setting. Its value is stored as a string with integer node and value type ids.
 * It also has an optional ParentSettingId, an optional category and application, a modification
 * time, notes, a display name and an editable flag.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class SystemSetting
    {
        public SystemSetting()
        {
        }
    
        public System.Guid SystemSettingId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Nullable<int> CategoryId { get; set; }
        public int NodeTypeId { get; set; }
        public int ValueTypeId { get; set; }
        /// <summary>
        /// Value stays a string whatever ValueTypeId says; this class performs no conversion or
        /// check against it.
        /// </summary>
        public string Value { get; set; }
        public Nullable<System.Guid> ParentSettingId { get; set; }
        public System.DateTime ModifiedOn { get; set; }
        public string Notes { get; set; }
        public Nullable<System.Guid> ApplicationId { get; set; }
        public string DisplayName { get; set; }
        public bool Editable { get; set; }
    }

}
