/*
 * Holds one color UI setting: an enum name and value pair with display text, the color as a
 * string, an editable flag, a last-modified time and an integer UIType.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.CustomWebUI
{
    public class UIColorSetting
    {
        public Guid UIColorSettingId { get; set; }
        public string EnumName { get; set; }
        public int EnumValue { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Color { get; set; }
        public bool Editable { get; set; }
        public DateTime ModifiedOn { get; set; }
        public int UIType { get; set; }
    }
}
