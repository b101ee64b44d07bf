/*
 * System setting holding a name, description and value as text, plus an integer value type, a node
 * type and an optional category. It also holds an optional parent setting Guid, a modification
 * time and notes.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.ComponentModel.DataAnnotations;

    public class SystemSetting
    {
        public Guid SystemSettingId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int? CategoryId { get; set; }

        public int NodeTypeId { get; set; }

        public int ValueTypeId { get; set; }

        /// <summary>
        /// Value is always text; ValueTypeId sits beside it, and this class does no conversion.
        /// </summary>
        public string Value { get; set; }

        public Guid? ParentSettingId { get; set; }

        public DateTime ModifiedOn { get; set; }

        public string Notes { get; set; }
    }
}
