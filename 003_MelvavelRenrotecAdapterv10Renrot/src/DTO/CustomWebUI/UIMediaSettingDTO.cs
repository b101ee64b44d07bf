/*
 * Describes one media UI setting: its ids and enum name and value, display text, sizes, scaling
 * and alignment as free strings, plus notes, an editable flag and a modification time.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.CustomWebUI
{
    public class UIMediaSettingDTO
    {
        public Guid UIMediaSettingId { get; set; }
        /// <summary>
        /// Nullable, so a setting can exist without any parent setting id.
        /// </summary>
        public Guid? ParentSettingId { get; set; }
        public int NodeTypeId { get; set; }
        public int UITypeId { get; set; }
        public string EnumName { get; set; }
        public int EnumValue { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Sizes are kept as strings, so no numeric format is enforced here.
        /// </summary>
        public string ViewSize { get; set; }
        public string MinRecommendedSize { get; set; }
        public string Scaling { get; set; }
        public string Alignment { get; set; }
        public string Notes { get; set; }
        public bool Editable { get; set; }
        public DateTime ModifiedOn { get; set; }
    }
}
