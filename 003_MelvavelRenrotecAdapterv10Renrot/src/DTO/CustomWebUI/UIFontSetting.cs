/*
 * Mirrors the color setting shape field for field, with a Font string in place of Color; both
 * carry EnumName, EnumValue, Editable, ModifiedOn and an integer UIType.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.CustomWebUI
{
    public class UIFontSetting
    {
        public Guid UIFontSettingId { get; set; }
        public string EnumName { get; set; }
        public int EnumValue { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Font { get; set; }
        public bool Editable { get; set; }
        public DateTime ModifiedOn { get; set; }
        public int UIType { get; set; }
    }
}
