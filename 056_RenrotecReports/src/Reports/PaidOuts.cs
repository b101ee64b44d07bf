using System;
using System.Collections.Generic;
using Renrotec.Reports.Classes;
using Renrotec.Reports.DataAccessor;
using Renrotec.Reports.Outputs;

namespace Renrotec.Reports.Reports
{
    class PaidOuts
    {
        /// <summary>
        /// A report for paid outs by date range opened with excel. A dto class is created specifically for this type of report.
        /// </summary>
        /// <param name="startDate">The start date of the report.</param>
        /// <param name="endDate">The end date of the report.</param>
        /// <param name="dal"></param>
        public static void PaidOutReportToExcel(DateTime startDate, DateTime endDate, DALHelper dal)
        {
            // Paid-outs come back for whole business dates in the range; each becomes one flat
            // record so the XML serializer writes only these five columns.
            List<CyvoFen.Reporting.BI.DTO.Sales.Payments.PaidOut> payments = Paidout.GetPaidoutsByBusinessDates(startDate, endDate);
            List<PaidOutRecord> listRecords = new List<PaidOutRecord>();

            foreach (CyvoFen.Reporting.BI.DTO.Sales.Payments.PaidOut payment in payments)
            {
                PaidOutRecord paidOutRecord = new PaidOutRecord
                {
                    UserName = dal.GetUserNameById(payment.UserId ?? Guid.Empty),
                    BusinessDate = payment.BusinessDate.LocalDateTime,
                    PaymentNumber = payment.PaymentNumber,
                    Notes = payment.Notes,
                    Amount = payment.Amount
                };
                listRecords.Add(paidOutRecord);
            }
            
            // Open with Excel
            Excel.OpenWithExcel<List<PaidOutRecord>>(listRecords, "paidouts.xml");
        }
    }
}
