/*
 * Stores one setting as a string Value, with integer node type and value type ids, an optional
 * category id, an optional ParentSettingId pointing at another setting, a modified time and notes.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class SystemSetting : Entity
    {
        public SystemSetting()
        {
        }

        public Guid SystemSettingId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int? CategoryId { get; set; }
        public int NodeTypeId { get; set; }
        public int ValueTypeId { get; set; }
        public string Value { get; set; }
        public Guid? ParentSettingId { get; set; }
        public DateTime ModifiedOn { get; set; }
        public string Notes { get; set; }
    }
}
