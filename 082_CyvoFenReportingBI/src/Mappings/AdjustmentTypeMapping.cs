using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;

namespace CyvoFen.Reporting.BI.Mappings
{
    public class AdjustmentTypeMapping
    {
        public List<AdjustmentType> CompAdjustmentTypes
        {
            get { return new List<AdjustmentType>() { AdjustmentType.Comp }; }
        }
        public List<AdjustmentType> DiscountAdjustmentTypes
        {
            get { return new List<AdjustmentType>() { (AdjustmentType.Discount) }; }
        }
        public List<AdjustmentType> VoidAdjustmentTypes
        {
            get { return new List<AdjustmentType>() { (AdjustmentType.Void) }; }
        }
        public List<AdjustmentType> RefundAdjustmentTypes
        {
            get { return new List<AdjustmentType>() { AdjustmentType.Refund }; }
        }
        public List<AdjustmentType> TimeClockAdjustmentTypes
        {
            get { return new List<AdjustmentType>() { AdjustmentType.TimeClock }; }
        }
        public List<AdjustmentType> TaxExemptAdjustmentTypes
        {
            get { return new List<AdjustmentType>() { (AdjustmentType.TaxExempt) }; }
        }
    }
}
