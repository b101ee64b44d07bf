/*
 * Bundles the font, color and media UI setting lists into one object; no list is created here, so
 * each stays null until assigned.
 */
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.CustomWebUI
{
    public class CustomWebUIContainer
    {
        public List<UIFontSetting> Fonts { get; set; }
        public List<UIColorSetting> Colors { get; set; }
        public List<UIMediaSettingDTO> Medias { get; set; }
    }
}
