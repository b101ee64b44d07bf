/*
 * Plain hour and pay fields, used as the base of DailyLaborJobRecord and as the values in its
 * HourlyTimeAndPay dictionary; TotalTime and TotalPay are stored, not computed from the other
 * fields.
 */
#region


#endregion

namespace CyvoFen.Reporting.BI.DTO.Labor
{
    public class TimeAndPay
    {
        public decimal RegularTime;
        public decimal OverTime1;
        public decimal OverTime2;
        public decimal SeventhDay1;
        public decimal SeventhDay2;
        public decimal WeeklyOverTime;
        public decimal TotalTime;
        public decimal RegularPay;
        public decimal OverTimePay;
        public decimal DoubleTimePay;
        public decimal TotalPay;
    }
}
