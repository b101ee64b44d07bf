// Stand-in for the MELVAVEL cloud back office: a concept's interface settings (fonts, colors,
// margins, dimensions).
using System;

namespace MELVAVEL.DAL.Models
{
    /// <summary>The UIType of a color setting: the color of an element's background.</summary>
    public enum UIElements
    {
        Background = 1
    }

    public static class Enums
    {
        public static class UIColor
        {
            public enum ColorTypes
            {
                Color = 1
            }
        }
    }

    public class UIFontSetting
    {
        public Guid UIFontSettingId { get; set; }
        public Guid? ConceptId { get; set; }
        public string EnumName { get; set; }
        public int EnumValue { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Font { get; set; }
        public DateTime ModifiedOn { get; set; }
        public int UIType { get; set; }
    }

    public class UIColorSetting
    {
        public Guid UIColorSettingId { get; set; }
        public Guid? ConceptId { get; set; }
        public string EnumName { get; set; }
        public int EnumValue { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Color { get; set; }
        public DateTime ModifiedOn { get; set; }
        public int UIType { get; set; }
    }

    public class UIMarginSetting
    {
        public Guid UIMarginSettingId { get; set; }
        public Guid? ConceptId { get; set; }
        public int EnumValue { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public int Margin { get; set; }
    }

    public class UIDimensionSetting
    {
        public Guid UIDimensionSettingId { get; set; }
        public Guid? ConceptId { get; set; }
        public int EnumValue { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public int Dimension { get; set; }
    }
}
