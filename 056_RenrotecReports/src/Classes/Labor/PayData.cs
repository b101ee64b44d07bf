/*
 * Labor report data: pay rows per business date, and time-clock rows with or without pay. The
 * record classes implement shared small interfaces (employee, hours, pay, still-on-clock, declared
 * tip), so common code can read any of them through those. Hours are double and money is decimal.
 * Card tips and sales in the time records are double, while DeclaredTip is decimal. Dates and
 * times are held as strings, so their format depends on whoever fills them. PayHoursRecord is
 * internal and has no business date.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.Labor
{
    [Serializable]
    public class PayData : ReportableBase<PayData>
    {
        [XmlArray]
        public List<PayRecord> PayRecordData = new List<PayRecord>();
    }

    /// <summary>
    /// Visible only inside this assembly. It carries the pay and hours fields without a date or
    /// job.
    /// </summary>
    [Serializable]
   internal class PayHoursRecord : IPayRecord, IHoursRecord, IStillOnClock, IEmployee, IDeclaredTip
    {
        public string EmployeeName { get; set; }
        public double RegularHours { get; set; }
        public double OvertimeHours { get; set; }
        public double DoubletimeHours { get; set; }
        public double TotalHours { get; set; }
        public decimal RegularPay { get; set; }
        public decimal OvertimePay { get; set; }
        public decimal DoubleTimePay { get; set; }
        public decimal TotalPay { get; set; }
        public bool StillOnClock { get; set; }
        public decimal DeclaredTip { get; set; }
    }

    [Serializable]
    public class PayRecord : IEmployee, IHoursRecord, IStillOnClock, IPayRecord, IBusinessDate, IDeclaredTip
    {
        /// <summary>
        /// A string, unlike the DateTime business dates in other report records, so its format is
        /// set by whatever assigns it.
        /// </summary>
        public string BusinessDate { get; set; }
        public string EmployeeName { get; set; }
        public double RegularHours { get; set; }
        public double OvertimeHours { get; set; }
        public double DoubletimeHours { get; set; }
        public double TotalHours { get; set; }
        /// <summary>
        /// Flags an employee who has not clocked out, whose hours and pay may still change.
        /// </summary>
        public bool StillOnClock { get; set; }
        public decimal RegularPay { get; set; }
        public decimal OvertimePay { get; set; }
        public decimal DoubleTimePay { get; set; }
        public decimal TotalPay { get; set; }
        public decimal DeclaredTip { get; set; }
    }

    [Serializable]
    public class TimeDataWithoutPay : ReportableBase<TimeDataWithoutPay>
    {
        [XmlArray]
        public List<TimeRecordWithoutPay> TimeRecordWithoutPayData = new List<TimeRecordWithoutPay>();
    }

    [Serializable]
    public class TimeDataWithPay : ReportableBase<TimeDataWithPay>
    {
        [XmlArray]
        public List<TimeRecordWithPay> TimeRecordWithPayData = new List<TimeRecordWithPay>();
    }

    [Serializable]
    public class TimeRecordWithoutPay : IEmployee, IHoursRecord, ITimeRecord, IStillOnClock, IDeclaredTip
    {
        public TimeRecordWithoutPay() { }
        public string EmployeeName { get; set; }
        public string JobName { get; set; }
        /// <summary>
        /// Clock-in and clock-out date and time are separate strings, so an out date can differ
        /// from the in date on a shift that crosses midnight.
        /// </summary>
        public string ClockInDate { get; set; }
        public string ClockInTime { get; set; }
        public string ClockOutTime { get; set; }
        public string ClockOutDate { get; set; }
        public double RegularHours { get; set; }
        public double OvertimeHours { get; set; }
        public double DoubletimeHours { get; set; }
        public double TotalHours { get; set; }
        public bool StillOnClock { get; set; }
        /// <summary>
        /// Card tips and sales are double while DeclaredTip is decimal, so combining them needs an
        /// explicit conversion.
        /// </summary>
        public double CreditCardTips { get; set; }
        public double GiftCardTips { get; set; }
        public double Sales { get; set; }
        public decimal DeclaredTip { get; set; }
    }

    /// <summary>
    /// Same fields as TimeRecordWithoutPay, plus regular, overtime, double-time and total pay.
    /// </summary>
    [Serializable]
    public class TimeRecordWithPay : IPayRecord, ITimeRecord, IHoursRecord, IEmployee, IStillOnClock, IDeclaredTip
    {
        public TimeRecordWithPay() { }
        public string EmployeeName { get; set; }
        public string JobName { get; set; }
        public string ClockInDate { get; set; }
        public string ClockInTime { get; set; }
        public string ClockOutTime { get; set; }
        public string ClockOutDate { get; set; }
        public double RegularHours { get; set; }
        public double OvertimeHours { get; set; }
        public double DoubletimeHours { get; set; }
        public double TotalHours { get; set; }
        public bool StillOnClock { get; set; }
        public decimal RegularPay { get; set; }
        public decimal OvertimePay { get; set; }
        public decimal DoubleTimePay { get; set; }
        public decimal TotalPay { get; set; }
        public double CreditCardTips { get; set; }
        public double GiftCardTips { get; set; }
        public double Sales { get; set; }
        public decimal DeclaredTip { get; set; }
    }
}
