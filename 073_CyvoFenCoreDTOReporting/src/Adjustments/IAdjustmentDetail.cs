/*
 * Extends an adjustment row with IUserInfo and the area, check, item, quantities and price it
 * applies to.
 */
using CyvoFen.Core.DTO.Reporting.User;

namespace CyvoFen.Core.DTO.Reporting.Adjustments
{
    public interface IAdjustmentDetail : IAdjustment, IUserInfo
    {
        string Area { get; set; }
        int CheckNumber { get; set; }
        string ItemName { get; set; }
        decimal ItemQuantity { get; set; }
        decimal RefundQuantity { get; set; }
        decimal ItemPrice { get; set; }
    }
}
