using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.MenuItems;

namespace CyvoFen.Reporting.BI.Mappings
{
    public class MenuItemTypeMapping
    {
        public List<MenuItemType> SalesMenuItemTypes
        {
            get { return new List<MenuItemType>() { MenuItemType.MenuItem, MenuItemType.GiftCardFee, MenuItemType.ServiceFee, MenuItemType.Tip }; }
        }

        public List<MenuItemType> NonRevenueSalesMenuItemTypes
        {
            get { return new List<MenuItemType>() { (MenuItemType.GiftCard), (MenuItemType.GiftCardReload), (MenuItemType.GiftCardCashOut), (MenuItemType.Comp), (MenuItemType.Discount), (MenuItemType.TimeClock), (MenuItemType.Void), (MenuItemType.TempItem) }; }
        }

        public List<MenuItemType> TaxableMenuItemTypes
        {
            get { return new List<MenuItemType>() { (MenuItemType.MenuItem), (MenuItemType.GiftCardFee), (MenuItemType.ServiceFee), (MenuItemType.Tip), (MenuItemType.GiftCardCashOut), (MenuItemType.TempItem) }; }
        }

        public List<MenuItemType> NonTaxableMenuItemTypes
        {
            get { return new List<MenuItemType>() { (MenuItemType.GiftCard), (MenuItemType.Comp), (MenuItemType.Discount), (MenuItemType.TimeClock), (MenuItemType.Void) }; }
        }

        public List<MenuItemType> RefundableMenuItemTypes
        {
            get { return new List<MenuItemType>() { (MenuItemType.GiftCard), (MenuItemType.GiftCardReload), (MenuItemType.GiftCardCashOut), (MenuItemType.Void), (MenuItemType.Comp), (MenuItemType.Discount), (MenuItemType.TimeClock), (MenuItemType.GiftCardFee), (MenuItemType.MenuItem), (MenuItemType.ServiceFee), (MenuItemType.Tip), (MenuItemType.TempItem) }; }
        }

        public List<MenuItemType> DepositMenuItemTypes
        {
            get { return new List<MenuItemType>() { (MenuItemType.GiftCard), (MenuItemType.GiftCardReload) }; }
        }

        public List<MenuItemType> NonRevenueSaleMenuItemTypes
        {
            get { return new List<MenuItemType>() { (MenuItemType.GiftCardCashOut), (MenuItemType.TempItem) }; }
        }

        public List<MenuItemType> GiftCardsIssuedMenuItemTypes
        {
            get { return new List<MenuItemType>() { (MenuItemType.GiftCard) }; }
        }

        public List<MenuItemType> GiftCardCashoutMenuItemTypes
        {
            get { return new List<MenuItemType>() { (MenuItemType.GiftCardCashOut) }; }
        }
    }
}
