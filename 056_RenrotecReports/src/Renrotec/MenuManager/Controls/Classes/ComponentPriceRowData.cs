/*
 * Plain row records with no behavior: each holds a Guid key, text labels and a fixed set of
 * numeric columns, twenty for a component and five for a menu item.
 */
using System;

namespace Renrotec.MenuManager.Controls.Classes
{
    public class ComponentPriceRowData
    {
        public Guid ComponentId { get; set; }
        public string Component { get; set; }
        /// <summary>
        /// Each layer is a separate double property, so a row always has exactly twenty values and
        /// an unset layer reads as 0.
        /// </summary>
        public double Layer1 { get; set; }
        public double Layer2 { get; set; }
        public double Layer3 { get; set; }
        public double Layer4 { get; set; }
        public double Layer5 { get; set; }
        public double Layer6 { get; set; }
        public double Layer7 { get; set; }
        public double Layer8 { get; set; }
        public double Layer9 { get; set; }
        public double Layer10 { get; set; }
        public double Layer11 { get; set; }
        public double Layer12 { get; set; }
        public double Layer13 { get; set; }
        public double Layer14 { get; set; }
        public double Layer15 { get; set; }
        public double Layer16 { get; set; }
        public double Layer17 { get; set; }
        public double Layer18 { get; set; }
        public double Layer19 { get; set; }
        public double Layer20 { get; set; }
    }

    /// <summary>
    /// Same pattern with Menu and MenuItemCategory labels and only five layers; an unset MenuItemId
    /// is Guid.Empty.
    /// </summary>
    public class MenuItemPriceRowData
    {
        public Guid MenuItemId { get; set; }
        public string Menu { get; set; }
        public string MenuItemCategory { get; set; }
        public string MenuItem { get; set; }
        public double Layer1 { get; set; }
        public double Layer2 { get; set; }
        public double Layer3 { get; set; }
        public double Layer4 { get; set; }
        public double Layer5 { get; set; }
    }
}
