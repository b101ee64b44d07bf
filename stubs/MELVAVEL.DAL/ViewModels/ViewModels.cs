// Stand-in for the MELVAVEL cloud back office: the view models its data accessors return.
using System;

namespace MELVAVEL.DAL.ViewModels
{
    /// <summary>When a promotion is shown (the EnumValue of its PromoDisplayEventType).</summary>
    public enum PromoDisplayEventTypes
    {
        MenuItemTriggerSelected = 3
    }

    public class SystemSettingDeployViewModel
    {
        public Guid SystemSettingId { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class UIFontSettingViewModel
    {
        public Guid InterfaceFontId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int EnumValue { get; set; }
        public string Font { get; set; }
    }

    public class UIColorSettingViewModel
    {
        public Guid InterfaceColorId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int EnumValue { get; set; }
        public string Color { get; set; }
    }

    public class UIMarginSettingViewModel
    {
        public Guid InterfaceMarginId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int EnumValue { get; set; }
        public int Margin { get; set; }
    }

    public class UIDimensionSettingViewModel
    {
        public Guid InterfaceDimensionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int EnumValue { get; set; }
        public int Dimension { get; set; }
    }

    public class UIMediaSettingViewModel
    {
    }
}

namespace MELVAVEL.DAL.ViewModels.UIGuestLabels
{
    using System.Collections.Generic;
    using System.Linq;
    using MELVAVEL.DAL.Infrastructure.DatabaseContext;

    /// <summary>The label a guest screen (ViewId) shows unless the account localizes it.</summary>
    public class GuestUIDefaultLabel
    {
        public int ViewId { get; set; }
        public string DefaultLabel { get; set; }

        public static List<GuestUIDefaultLabel> GetGuestUIDefaultLabels()
        {
            return new MelvavelContext().GuestUIDefaultLabels.ToList();
        }
    }
}
