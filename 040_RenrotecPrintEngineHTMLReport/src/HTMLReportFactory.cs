/*
 * Maps a report type to the report class that prints it. It passes the print document and, for
 * some classes, the print request or the type, then calls Initialize on the result. Unlike the
 * receipt factory, an unknown type throws an ArgumentException instead of returning null.
 */
using CyvoFen.Core.DTO.Reporting;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Renrotec.PrintEngine.HTMLReport.Reports;

namespace Renrotec.PrintEngine.HTMLReport
{
    public class HTMLReportFactory
    {

        /// <summary>
        /// Only TimeReport, BreakNotificationsReport and ServerTeamReport receive printRequest;
        /// every other report is built without it.
        /// </summary>
        public static IReport Create(ReportType type, PrintRequest printRequest, IPrintableDocument printDocument)
        {
            IReport pass = null;
            switch (type)
            {
                // Both category types share one class and pass the type on, so the class can tell
                // which one was requested.
                case ReportType.Categories:
                case ReportType.ItemDetails:
                    pass = new CategorySalesReport(printDocument, type);
                    break;
                case ReportType.AdjustmentSummary:
                    pass = new AdjustmentsReport(printDocument);
                    break;
                case ReportType.AdjustmentDetail:
                    pass = new AdjustmentDetailReport(printDocument);
                    break;
                case ReportType.SaleLaborTrends:
                    pass = new HourlySalesAndLaborReport(printDocument);
                    break;
                case ReportType.LaborStatistics:
                    pass = new LaborStatisticsReport(printDocument);
                    break;
                // All these DSR types use DSRReport and differ only in the watermark: none here, a
                // reprint mark for a duplicate, and a pending cash-out mark for the three pending
                // types.
                case ReportType.DsrSummary:
                case ReportType.DsrStart:
                case ReportType.DsrMid:
                case ReportType.DsrEnd:
                case ReportType.DsrCoupon:
                case ReportType.DsrComp:
                case ReportType.DsrVoid:
                    pass = new DSRReport(printDocument, BaseReceipt<CyvoFen.Core.DTO.Reporting.Dsr.DsrData>.Watermark.None);
                    break;

                case ReportType.DsrDuplicate:
                    pass = new DSRReport(printDocument, BaseReceipt<CyvoFen.Core.DTO.Reporting.Dsr.DsrData>.Watermark.ReprintedCashOut);
                    break;
                case ReportType.DsrPendingCashout:
                case ReportType.DsrPendingCharge:
                case ReportType.DsrPendingNet:
                    pass = new DSRReport(printDocument, BaseReceipt<CyvoFen.Core.DTO.Reporting.Dsr.DsrData>.Watermark.PendingCashOut);
                    break;

                case ReportType.PayrollReport:
                    pass = new PayrollReport(printDocument);
                    break;
                case ReportType.TimePunches:
                    pass = new TimeReport(printRequest, printDocument);
                    break;
                // These six types share PaymentDataReport, which receives the type.
                case ReportType.EmployeeSalesSummary:
                case ReportType.EmployeePerformance:
                case ReportType.POSAudit:
                case ReportType.SalesTrends:
                case ReportType.LaborCostTraining:
                case ReportType.SalesByEmployee:
                    pass = new PaymentDataReport(printDocument, type);
                    break;
                // The three time-card punch and approval types build the same report and receive
                // no type.
                case ReportType.TimeCardPunchReport:
                case ReportType.TimeCardLoginApprovalReport:
                case ReportType.TimeCardLogoutApprovalReport:
                    pass = new TimeCardPunchReport(printDocument);
                    break;
                case ReportType.PaidOutReport:
                    pass = new PaidOutReport(printDocument);
                    break;
                case ReportType.GuestProgramSummary:
                    pass = new GuestProgramSummaryReport(printDocument);
                    break;
                case ReportType.CheckBreakReport:
                    pass = new BreakNotificationsReport(printRequest, printDocument);
                    break;
                case ReportType.ServerTeamReport:
                    pass = new ServerTeamReport(printRequest, printDocument);
                    break;
                case ReportType.TimeCardScheduleReport:
                    pass = new TimeCardScheduleReport(printDocument);
                    break;
                case ReportType.TimeCardAdjusmentExceptionsReport:
                    pass = new TimeCardAdjusmentExceptionsReport(printDocument);
                    break;
                // Mobile start is a plain DSR report with no watermark, the same as DsrStart.
                case ReportType.DsrMobileStart:
                    pass = new DSRReport(printDocument, BaseReceipt<CyvoFen.Core.DTO.Reporting.Dsr.DsrData>.Watermark.None);
                    break;
                // Every type without a case throws, with the type in the message, so Create never
                // returns null.
                default:
                    throw new System.ArgumentException(string.Format("Unknown Report Type. {0}", type));
            }

            if (pass != null)
            {
                pass.Initialize();
            }
            return pass;
        }

    }
}
