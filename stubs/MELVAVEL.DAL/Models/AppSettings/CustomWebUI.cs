// Stand-in for the MELVAVEL cloud back office: a concept's custom web UI settings.
using System;
using System.Collections.Generic;
using MELVAVEL.DAL.Models;

namespace MELVAVEL.DAL.Models.AppSettings
{
    public class CustomWebUIContainer
    {
        public List<UIFontSetting> Fonts { get; set; }
        public List<UIColorSetting> Colors { get; set; }
        public List<UIMediaSettingsDTO> Medias { get; set; }
    }

    public class UIMediaSettingsDTO
    {
        public Guid UIMediaSettingId { get; set; }
        public Guid ConceptId { get; set; }
        public string EnumName { get; set; }
        public int EnumValue { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string ViewSize { get; set; }
        public DateTime ModifiedOn { get; set; }
    }
}
