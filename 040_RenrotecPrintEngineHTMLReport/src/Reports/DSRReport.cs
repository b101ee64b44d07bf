/*
 * Renders a daily sales report as HTML fragments for a paged report base class. Only the first
 * DsrData record is used, and it is kept in a field that every section builder reads.
 * GeneratePrintData first adds owner, drawer and location lines to the report title. It then emits
 * sections in a fixed order: summary, counts, labor, categories, adjustments, payment media, and
 * an optional payment listing. Most summary rows come from one row builder that looks up a data
 * point by type, fills in a zero placeholder when none exists, and may return an empty string to
 * hide zero values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using CyvoFen.Core.DTO.Data;
using Renrotec.DAL;
using CyvoFen.Core.DTO;
using CyvoFen.Core.DTO.Reporting;

using Renrotec.Common;
using Renrotec.Common.Utils;

using CyvoFen.Core.DTO.Reporting.Sales;
using CyvoFen.Core.DTO.Reporting.Dsr;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting.Shared;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.CheckListing;
using Renrotec.PrintEngine.HTMLReport;
using Renrotec.PrintEngine.HTMLReport.Interfaces;

namespace Renrotec.PrintEngine.HTMLReport.Reports
{
    /// <summary>
    /// Paged HTML report over DsrData records. Each section method appends table-row markup through
    /// AddPrintedLine(s) from the base, so the output order matches the call order in
    /// GeneratePrintData.
    /// </summary>
    public class DSRReport : GenericPagedReport<DsrData>
    {
        /// <summary>
        /// The one record the report prints, taken from TypedData[0] in GeneratePrintData. Every
        /// Generate* and GetDSRDataRow* method dereferences it, so they only work after that
        /// assignment, which is why GeneratePrintData returns before any section when there is no
        /// data.
        /// </summary>
        private DsrData _reportData;

        /// <summary>
        /// Sets the fixed title and the watermark; the title gets per-record lines appended later
        /// in GeneratePrintData.
        /// </summary>
        public DSRReport(IPrintableDocument printDocument, Watermark reportWaterMark)
            : base(printDocument)
        {
            ReportName = "Daily Sales Report";
            ReportWaterMark = reportWaterMark;
        }

        /// <summary>
        /// When true, DsrDataRow prints zero-valued summary rows of every type; when false, zero
        /// rows print only for the short list of types in DsrDataRow's switch.
        /// </summary>
        public bool DisableZeroSuppress { get; set; }

        /// <summary>
        /// Runs the base preparation, then builds the whole report from the first typed record. The
        /// title grows with "&lt;br/&gt;" separated lines, so it renders as several HTML lines.
        /// </summary>
        protected override void GeneratePrintData()
        {
            // Runs before TypedData is read, so whatever the base prepares is in place for the
            // count check below.
            base.GeneratePrintData();

            // Any records after the first are ignored; only index 0 feeds the report.
            if (TypedData.Count() > 0)
            {
                _reportData = TypedData[0];

                ReportName += string.Format("<br/>{0}", _reportData.OwnerNames);

                // Both the empty and the null case skip the Drawers line, so the title shows
                // drawers only when some text is present.
                if (_reportData.Drawers != string.Empty && _reportData.Drawers != null)
                {
                    ReportName += string.Format("<br/>Drawers: {0}", _reportData.Drawers);
                }

                // An ordinal comparison: the Locations line is added only when its text differs
                // from the owner names. For example, owner "Main" with location "Main" adds
                // nothing, while location "Main, Annex" adds a line.
                if (string.Equals(_reportData.LocationNames, _reportData.OwnerNames) == false)
                {
                    ReportName += string.Format("<br/>Locations: {0}", _reportData.LocationNames);
                }
            }
            else
            {
                // With no record, no sections are emitted and _reportData stays unset, which the
                // section methods below depend on not being called.
                return;
            }

            // The section order here is the printed order. Labor summary follows the statistics
            // table, and category sales follow labor categories.
            GenerateDSRSummary();
            GenerateSalesStatistics();

            GenerateLaborSummary();
            GenerateLaborCategories();

            GenerateSalesCategories();

            GenerateAdjustments();

            GeneratePaymentMedia();

            // The payment listing is the only section switched by a server-wide setting rather
            // than by the data.
            if (ServerSystemSetting.PrintPaymentListingOnDSR)
            {
                GeneratePaymentListing();
            }
        }

        /// <summary>
        /// Builds the summary block from the Summary data points in a fixed order of rows. Each
        /// GetDSRDataRow call may yield an empty string for a suppressed zero row, and empty
        /// entries add no table row. Prefix strings such as " (+) " only change the printed title,
        /// not the value. The underline flag marks the value cell of the row that closes a group.
        /// </summary>
        private void GenerateDSRSummary()
        {
            AddPrintedLine("<h2>Summary</h2>");
            AddPrintedLines(new[]
                                {
                                    SPACER_DIV,
                                    GetDSRDataRow(DsrDataPointType.Sales),
                                    GetDSRDataRow(DsrDataPointType.Discounts, " (-) ", true),
                                    GetDSRDataRow(DsrDataPointType.TaxableSales)
                                });
            AddPrintedLines(new[]
                                {
                                    GetDSRDataRow(DsrDataPointType.NonTaxableSales, " (+) "),
                                    GetDSRDataRow(DsrDataPointType.Tax, " (+) "),
                                    GetDSRDataRow(DsrDataPointType.ServiceCharges, " (+) ", true)
                                });

            // ItemTaxForward can occur several times in Summary, so all matches are fetched. Only
            // the last one gets the underline, and if there are no matches nothing prints, because
            // GetDSRDataRows adds no placeholder.
            List<string> itemTaxForwardList = GetDSRDataRows(DsrDataPointType.ItemTaxForward, " (+) ", true);
            if (itemTaxForwardList.Count > 0)
            {
                foreach (string itemTaxRow in itemTaxForwardList)
                {
                    AddPrintedLines(new[] { itemTaxRow });
                }
            }

            AddPrintedLines(new[]
                                {
                                    GetDSRDataRow(DsrDataPointType.TaxExempt, " (-) "),
                                    GetDSRDataRow(DsrDataPointType.NonDropTips)
                                });

            AddPrintedLines(new[]
                                {
                                    GetDSRDataRow(DsrDataPointType.NoSales, " (+) "),
                                    GetDSRDataRow(DsrDataPointType.RoundingAmount, " (+) ", true)
                                });

            // Roomcharge is printed here and again in the tender block below, since the same data
            // point is looked up by type each time. The last element joins a double rule with the
            // "Tender Summary" heading row.
            AddPrintedLines(new[]
                                {
                                    GetDSRDataRow(DsrDataPointType.ChargeTips),
                                    GetDSRDataRow(DsrDataPointType.Roomcharge, " (+) ", true),
                                    GetDSRDataRow(DsrDataPointType.Toteable, " (-) ", true),
                                    GetDSRDataRow(DsrDataPointType.DueToHouse),
                                    GetDSRDataRow(DsrDataPointType.TotalPaymentMediaCredit),
                                    HORIZONTAL_RULE_2 + EncloseTableRow(new[]
                                                                            {"<tr>",
                                                                             " <td style='text-align:left;font-weight:bold;font-size:12px;'>Tender Summary</td>",
                                                                            "</tr>"
                                                                            })
                                });

            AddPrintedLines(new[]
                                {
                                    SPACER_DIV,
                                    GetDSRDataRow(DsrDataPointType.NetCashIn),
                                    GetDSRDataRow(DsrDataPointType.CreditCardTenders),
                                    GetDSRDataRow(DsrDataPointType.Roomcharge, " (+) ", true),
                                    GetDSRDataRow(DsrDataPointType.OtherTenders, " (+) ", true),
                                    GetDSRDataRow(DsrDataPointType.CashTips),
                                    GetDSRDataRow(DsrDataPointType.DebitCardTipAmounts),
                                    GetDSRDataRow(DsrDataPointType.TotalTenderAmounts),
                                    HORIZONTAL_RULE_2
                                });

            AddPrintedLines(new[]
                                {
                                    SPACER_DIV,
                                    GetDSRDataRow(DsrDataPointType.PreChargeTips),
                                    GetDSRDataRow(DsrDataPointType.ChargeTipsPaid),
                                    GetDSRDataRow(DsrDataPointType.CreditCardTipsPaid),
                                    GetDSRDataRow(DsrDataPointType.PayrollTipsPaid),
                                    GetDSRDataRow(DsrDataPointType.CashTippedOut),
                                    GetDSRDataRow(DsrDataPointType.DebitCardTipsPaid),
                                    GetDSRDataRow(DsrDataPointType.GiftCardTipsPaid, "(-)", true),
                                    GetDSRDataRow(DsrDataPointType.TransactionEntryCharge)
                                });

            // All CashConservation rows are fetched first, because the CashConservationText
            // heading is printed only if at least one of them produced visible markup.
            var cashConservationDataRow = GetDSRDataRows(DsrDataPointType.CashConservation);
            AddPrintedLines(new[] { SPACER_DIV });
            // Joining the rows gives an empty string only when every row is empty, for example all
            // suppressed as zero. In that case the heading is skipped.
            if (string.Join("", cashConservationDataRow) != "")
            {
                foreach (var t in cashConservationDataRow)
                {
                    // The first non-empty row triggers the heading once. The break prevents
                    // repeating it for later rows.
                    if ((t ?? "") != "")
                    {
                        AddPrintedLines(new[]
                                        {
                                            GetDSRDataRow(DsrDataPointType.CashConservationText)
                                        });
                        break;
                    }
                }
            }
            // The rows themselves are added after the heading. Empty strings from suppressed rows
            // are passed along as they are.
            if (cashConservationDataRow.Count > 0)
            {
                foreach (string itemTaxRow in cashConservationDataRow)
                {
                    AddPrintedLines(new[] { itemTaxRow });
                }
            }

            AddPrintedLines(new[] { HORIZONTAL_RULE });
            AddPrintedLines(new[] { GetDSRDataRow(DsrDataPointType.NetSales), HORIZONTAL_RULE });
        }

        /// <summary>
        /// Labor totals are built first and the section heading is emitted only if at least one row
        /// is non-empty. Because none of these four types is in DsrDataRow's always-print list, the
        /// whole section disappears when all four are zero and DisableZeroSuppress is false.
        /// TotalHours prints with N2 and TotalCover with "0.##", while SalesPerHours uses currency.
        /// </summary>
        private void GenerateLaborSummary()
        {
            string totalHours = GetDSRDataRow(DsrDataPointType.TotalHours);
            string clockedIn = GetDSRDataRow(DsrDataPointType.ClockedIn);
            string totalCover = GetDSRDataRow(DsrDataPointType.TotalCover);
            string salesPerHours = GetDSRDataRow(DsrDataPointType.SalesPerHours);

            if (string.IsNullOrEmpty(totalHours) == false || string.IsNullOrEmpty(clockedIn) == false || string.IsNullOrEmpty(totalCover) == false || string.IsNullOrEmpty(salesPerHours) == false)
            {
                AddPrintedLine("<h2>Labor Summary</h2>");
                AddPrintedLines(new[] { SPACER_DIV, totalHours, clockedIn, totalCover, salesPerHours });
                AddPrintedLine(SPACER_DIV);
            }
        }

        /// <summary>
        /// Prints one row per entry in Statistics, with the count and a per-count currency value. A
        /// row titled exactly "No Sales" (case-sensitive) gets a blank value cell, because only its
        /// count is shown.
        /// </summary>
        private void GenerateSalesStatistics()
        {
            var statistics = _reportData.Statistics;

            AddPrintedLine("<h2>Counts/Net Sales</h2>");
            AddPrintedLines(new[]
                                {
                                    SPACER_DIV,
                                    EncloseTableRow(new[]
                                                        {"<tr>",
                                                         "	<th width='70' style='text-align:left;'></th>",
                                                         "	<th width='60' style='text-align:right;'>Count</th>",
                                                         "	<th width='125' style='text-align:right;'>Net Sales Per Count</th>",
                                                         "</tr>"})
                                });

            foreach (DsrDataPoint item in statistics)
            {
                AddPrintedLine(EncloseTableRow(new[]
                                                   {"<tr>",
                                                    string.Format("	<td width='70' style='text-align:left;'>{0}</td>", item.Title),
                                                    string.Format("	<td width='60' style='text-align:right;'>{0}</td>", item.Quantity),
                                                    (item.Title.Equals("No Sales") ? "	<td width='125' style='text-align:right;'></td>" : string.Format(" <td width='125' style='text-align:right;'>{0:C2}</td>", item.Value)),
                                                    "</tr>"}));
            }

            AddPrintedLine(SPACER_DIV);
        }

        /// <summary>
        /// Prints nothing when CategoryLabor is null or empty. The heading and first column label
        /// change with UseReportingCategoryOnCashout, but the rows are built the same way either
        /// way.
        /// </summary>
        private void GenerateLaborCategories()
        {
            List<CategoryLaborDataPoint> categoryLabor = _reportData.CategoryLabor;

            if (categoryLabor != null && categoryLabor.Count > 0)
            {
                // With the setting on, this heading reads "Categories", the same text
                // GenerateSalesCategories prints next.
                AddPrintedLine(ServerSystemSetting.UseReportingCategoryOnCashout ? "<h2>Categories</h2>" : "<h2>Labor Categories</h2>");

                string categoryType = ServerSystemSetting.UseReportingCategoryOnCashout ? "Category" : "Labor Category";
                AddPrintedLines(new[]
                                    {
                                        SPACER_DIV,
                                        EncloseTableRow(new[]
                                                            {"<tr>",
                                                             "	<th width='135' style='text-align:left;'>" + categoryType + "</th>",
                                                             "	<th width='60' style='text-align:right;'>Total</th>",
                                                             "	<th width='60' style='text-align:right;'>%</th>",
                                                             "</tr>"})
                                    });

                foreach (CategoryLaborDataPoint item in categoryLabor)
                {
                    // Percentage is formatted with P2, which multiplies by 100, so a stored 0.25
                    // prints as 25.00 with a percent sign.
                    AddPrintedLine(EncloseTableRow(new[]
                                                       {"<tr>",
                                                        string.Format("	<td width='135' style='text-align:left;'>{0}</td>", item.Title),
                                                        string.Format("	<td width='60' style='text-align:right;'>{0:C2}</td>", item.Value),
                                                        string.Format("	<td width='60' style='text-align:right;'>{0:P2}</td>", item.Percentage),
                                                        "</tr>"}));
                }

                AddPrintedLine(SPACER_DIV);
            }
        }

        /// <summary>
        /// The Categories heading always prints, even when both sales lists turn out empty and
        /// GenerateCategorySales adds no rows.
        /// </summary>
        private void GenerateSalesCategories()
        {
            AddPrintedLine("<h2>Categories</h2>");
            List<CategorySalesDataPoint> revenueSales = _reportData.CategorySales;
            // Only the first sort option is consulted, and only when it names the CategorySales
            // container. Otherwise revenue sales keep their stored order, and non-revenue sales
            // are never re-sorted here.
            if (ReportData.SortOptions.Count > 0)
            {
                SortOption sortOption = ReportData.SortOptions[0];
                if (sortOption.ContainerName == "CategorySales")
                {
                    revenueSales = GetSortedContainer(_reportData.CategorySales, sortOption);
                }
            }

            GenerateCategorySales("Revenue Sales", revenueSales);
            List<CategorySalesDataPoint> nonRevenueSales = _reportData.NonRevenueSales;
            GenerateCategorySales("Non-Revenue Sales", nonRevenueSales);
        }

        /// <summary>
        /// Prints a headed table of net, gross and percentage per category, or nothing at all when
        /// the list is empty. Percentage is stored as a fraction and scaled by 100 with N0, so 0.25
        /// prints as "25" with no percent sign.
        /// </summary>
        private void GenerateCategorySales(string categoryHeader, List<CategorySalesDataPoint> categorySales)
        {
            if (categorySales.Any())
            {
                AddPrintedLines(new[]
                                    {
                                        SPACER_DIV,
                                        EncloseTableRow(new[]
                                                            {"<tr>",
                                                             "	<th width='115' style='text-align:left;'>" + categoryHeader + "</th>",
                                                             "	<th width='55' style='text-align:right;'>Net</th>",
                                                             "	<th width='55' style='text-align:right;'>Gross</th>",
                                                             "	<th width='30' style='text-align:right;'>%</th>",
                                                             "</tr>"})
                                    });

                foreach (CategorySalesDataPoint item in categorySales)
                {
                    AddPrintedLine(EncloseTableRow(new[]
                                                       {"<tr>",
                                                        string.Format("	<td width='115' style='text-align:left;'>{0}</td>", item.Title),
                                                        string.Format("	<td width='55' style='text-align:right;'>{0:N2}</td>", item.NetSales),
                                                        string.Format("	<td width='55' style='text-align:right;'>{0:N2}</td>", item.Value),
                                                        string.Format("	<td width='30' style='text-align:right;'>{0:N0}</td>", item.Percentage * 100),
                                                        "</tr>"}));
                }
            }
        }

        /// <summary>
        /// The heading and column titles always print. The Voids, Comps and Discounts groups follow
        /// only when Adjustments is present, each passed without a total so their footers show the
        /// sum of their rows.
        /// </summary>
        private void GenerateAdjustments()
        {
            AddPrintedLine("<h2>Adjustments</h2>");
            AddPrintedLines(new[]
                                {
                                    SPACER_DIV,
                                    EncloseTableRow(new[]
                                                        {"<tr>",
                                                         "	<th width='135' style='text-align:left;'>Description</th>",
                                                         "	<th width='120' style='text-align:right;'>Total</th>",
                                                         "</tr>"})
                                });

            if (_reportData.Adjustments != null)
            {
                AddTwoColumnDataPointDetails("Voids", _reportData.Adjustments.Voids);
                AddPrintedLines(new[] { SPACER_DIV });

                AddTwoColumnDataPointDetails("Comps", _reportData.Adjustments.Comps);
                AddPrintedLines(new[] { SPACER_DIV });

                AddTwoColumnDataPointDetails("Discounts", _reportData.Adjustments.Discounts);
            }
        }

        /// <summary>
        /// Headings always print. The Payments group gets the precomputed PaymentsTotal, and
        /// Refunds gets no total. Paid outs come from the separate Paidouts object but are printed
        /// inside the Media check, so they are omitted whenever Media is null.
        /// </summary>
        private void GeneratePaymentMedia()
        {
            AddPrintedLine("<h2>Payment Media</h2>");
            AddPrintedLines(new[]
                                {
                                    SPACER_DIV,
                                    EncloseTableRow(new[]
                                                        {"<tr>",
                                                         "	<th width='135' style='text-align:left;'>Type</th>",
                                                         "	<th width='40' style='text-align:right;'>Qty</th>",
                                                         "	<th width='80' style='text-align:right;'>Total</th>",
                                                         "</tr>"})
                                });

            if (_reportData.Media != null)
            {
                AddThreeColumnDataPointDetails("Payments", _reportData.Media.Payments, _reportData.Media.PaymentsTotal);
                AddPrintedLine(SPACER_DIV);

                AddThreeColumnDataPointDetails("Refunds", _reportData.Media.Refunds);
                AddPrintedLine(SPACER_DIV);

                AddTwoColumnDataPointDetails("PaidOuts", _reportData.Paidouts.Paidouts);
            }
        }

        /// <summary>
        /// Prints one table per group in CheckPaymentListing, each followed by a footer row with
        /// the sum of its TotalChargeAmount. Only called when PrintPaymentListingOnDSR is set.
        /// </summary>
        private void GeneratePaymentListing()
        {
            this.AddPrintedLine("<h2>Payment Listing</h2>");

            foreach (CheckPaymentListingHeader groupHeader in _reportData.CheckPaymentListing)
            {
                this.AddPrintedLine(("<h2>" + groupHeader.GroupName + "</h2>"));
                this.AddPrintedLines(new[]
                                    {EncloseTableRow(new[]
                                                        {"<tr>",
                                                         "	<th width='50' style='text-align:left;'>Check#</th>",
                                                         "	<th width='50' style='text-align:right;'>Server</th>",
                                                         "	<th width='50' style='text-align:right;'>Payment</th>",
                                                         "	<th width='50' style='text-align:right;'>Tip</th>",
                                                         "	<th width='50' style='text-align:right;'>Total</th>",
                                                         "</tr>"})
                                    });

                foreach (CheckPaymentListingDetail detail in groupHeader.CheckPaymentListingDetails)
                {
                    // Groups with DisplayTipAmount false still keep the Tip column, as an empty
                    // cell, so the five columns stay aligned with the header.
                    if (groupHeader.DisplayTipAmount == true)
                    {
                        this.AddPrintedLine(EncloseTableRow(new[]
                                                        {"<tr>",
                                                         string.Format("	<td width='50' style='text-align:left;'>{0}</td>", detail.CheckNumber),
                                                         string.Format("	<td width='50' style='text-align:right;'>{0}</td>", Left(detail.ServerName, 8)),
                                                         string.Format("	<td width='50' style='text-align:right;'>{0:C2}</td>", detail.PaymentAmount),
                                                         string.Format("	<td width='50' style='text-align:right;'>{0:C2}</td>", detail.TipAmount),
                                                         string.Format("	<td width='50' style='text-align:right;'>{0:C2}</td>", detail.TotalChargeAmount),
                                                         "</tr>"}));
                    }
                    else
                    {
                        this.AddPrintedLine(EncloseTableRow(new[]
                                                        {"<tr>",
                                                         string.Format("	<td width='50' style='text-align:left;'>{0}</td>", detail.CheckNumber),
                                                         string.Format("	<td width='50' style='text-align:right;'>{0}</td>", Left(detail.ServerName, 8)),
                                                         string.Format("	<td width='50' style='text-align:right;'>{0:C2}</td>", detail.PaymentAmount),
                                                         "	<td width='50' style='text-align:right;'></td>",
                                                         string.Format("	<td width='50' style='text-align:right;'>{0:C2}</td>", detail.TotalChargeAmount),
                                                         "</tr>"}));
                    }
                }

                // The footer sums TotalChargeAmount for the group's details. For example, charges
                // of 12.00 and 8.50 give 20.50. An empty group shows 0 under the rule.
                AddPrintedLine(EncloseTableRow(new[]
                                                       {"<tr>",
                                                        " <td width='50'></td>",
                                                        " <td width='50'></td>",
                                                        " <td width='50'></td>",
                                                        " <td width='50'></td>",
                                                        string.Format("	<td width='50' style='text-align:right;border-top:1px solid #000000;'>{0:C2}</td>", groupHeader.CheckPaymentListingDetails.Sum(p => p.TotalChargeAmount)),
                                                        "</tr>"}));
            }

        }

        #region GetDSRDataRow methods

        /// <summary>
        /// Looks up the first Summary data point of the given type. Later duplicates are ignored.
        /// Returns the row markup, or an empty string if DsrDataRow suppresses it.
        /// </summary>
        private string GetDSRDataRow(DsrDataPointType findType, string titlePrefix = "", bool underlineValueColumn = false)
        {
            DsrDataPoint dataRow = _reportData.Summary.Where(ddp => ddp.DataPointType == findType).FirstOrDefault();

            return DsrDataRow(findType, titlePrefix, underlineValueColumn, dataRow);
        }

        /// <summary>
        /// Returns one row per Summary data point of the given type, in Summary order, and an empty
        /// list when there is none. Unlike GetDSRDataRow, no zero placeholder is made for a missing
        /// type.
        /// </summary>
        private List<string> GetDSRDataRows(DsrDataPointType findType, string titlePrefix = "", bool underlineValueColumn = false)
        {
            var dsrRows = new List<string>();

            List<DsrDataPoint> listDsrDataPoint = _reportData.Summary.Where(ddp => ddp.DataPointType == findType).ToList();
            DsrDataPoint lastEntry = null;
            if (listDsrDataPoint.Any())
            {
                lastEntry = listDsrDataPoint.Last();
            }

            foreach (DsrDataPoint dataRow in listDsrDataPoint)
            {
                // Underline is applied only when requested and only to an entry equal to the last
                // match. For three ItemTaxForward points, just the third gets underlined.
                bool underline = underlineValueColumn && (null != lastEntry && dataRow.Equals(lastEntry)) ? underlineValueColumn : false;
                dsrRows.Add(DsrDataRow(findType, titlePrefix, underline, dataRow));
            }

            return dsrRows;
        }

        /// <summary>
        /// Builds one two-column table row for a summary data point. A missing point becomes a
        /// zero-valued placeholder whose title is derived from the enum member name through
        /// ConvertCamelCase. The row may then be dropped by zero suppression, in which case the
        /// result is an empty string.
        /// </summary>
        private string DsrDataRow(DsrDataPointType findType, string titlePrefix, bool underlineValueColumn, DsrDataPoint dataRow)
        {
            var dsrRow = new StringBuilder();

            if (dataRow == null)
            {
                dataRow = new DsrDataPoint
                    {
                        Title = ConvertCamelCase(findType.ToString()),
                        Value = 0M
                    };
            }

            // Despite its name, this flag means "print this row". It stays true unless the
            // zero-suppression check below clears it.
            bool disableZeroSuppress = true;

            // Suppression only applies when the report setting allows it and the value is exactly
            // zero. Nonzero values always print.
            if (DisableZeroSuppress == false && dataRow.Value == 0M)
            {
                // Listed types still print at zero. For instance, a zero Sales row shows 0.00 in
                // currency, while a zero Discounts row is hidden.
                switch (findType)
                {
                    case DsrDataPointType.Sales:
                    case DsrDataPointType.TaxableSales:
                    case DsrDataPointType.GrossSales:
                    case DsrDataPointType.ChargeTips:
                    case DsrDataPointType.NetCashIn:
                    case DsrDataPointType.OtherTenders:
                    case DsrDataPointType.CashTips:
                    case DsrDataPointType.DebitCardTipsPaid:
                    case DsrDataPointType.CashIn:
                    case DsrDataPointType.CashOut:
                        break;
                    default:
                        disableZeroSuppress = false;
                        break;
                }
            }

            if (disableZeroSuppress)
            {
                string format = "C2";
                switch (findType)
                {
                    // N2 prints the hours as a plain number with two decimals, so a value of 40.5
                    // prints as "40.50".
                    case DsrDataPointType.TotalHours:
                        format = "N2";
                        break;
                    // The "0.##" format drops trailing zeros and the decimal point. For example,
                    // 12.50 prints "12.5" and 12 prints "12".
                    case DsrDataPointType.TotalCover:
                        format = "0.##";
                        break;
                    default:
                        format = "C2";
                        break;
                }

                // The chosen format is spliced into the composite format string, and the underline
                // style is added to the value cell only when requested.
                dsrRow.AppendLine(EncloseTableRow(new[]
                                                      {"<tr>",
                                                       string.Format("	<td width='135' style='text-align:left;padding-left: 4px;'>{0}{1}</td>", titlePrefix, dataRow.Title),
                                                       string.Format("	<td width='120' style='text-align:right;{0}'>{1:" + format + "}</td>", underlineValueColumn ? "text-decoration:underline;" : "", dataRow.Value),
                                                       "</tr>"}));
            }

            return dsrRow.ToString();
        }

        #endregion GetDSRDataRow methods

        #region AddTwoColumnDataPointDetails methods

        /// <summary>
        /// Copies each MediaDataPoint's Key, Quantity, Scale, Title and Value into a plain
        /// DataPoint, then hands the list and the caller's total to the DataPoint overload.
        /// </summary>
        private void AddTwoColumnDataPointDetails(string title, List<MediaDataPoint> mediaDataPoints, decimal total = 0M)
        {
            List<DataPoint> dataPoints = new List<DataPoint>();
            foreach (MediaDataPoint mediaDataPoint in mediaDataPoints)
            {
                DataPoint dataPoint = new DataPoint()
                    {
                        Key = mediaDataPoint.Key,
                        Quantity = mediaDataPoint.Quantity,
                        Scale = mediaDataPoint.Scale,
                        Title = mediaDataPoint.Title,
                        Value = mediaDataPoint.Value
                    };
                dataPoints.Add(dataPoint);
            }

            AddTwoColumnDataPointDetails(title, dataPoints, total);
        }

        /// <summary>
        /// Writes a grey title row, then one row per data point and a ruled footer. A null or empty
        /// list produces a single "None" row with zero currency instead.
        /// </summary>
        private void AddTwoColumnDataPointDetails(string title, List<DataPoint> datapoints, decimal total = 0M)
        {
            AddPrintedLine(EncloseTableRow(new[] { "<tr>", string.Format("	<td style='background-color: #d0d0d0;'>{0}</td>", title), "</tr>" }));

            if (datapoints != null
             && datapoints.Count > 0)
            {
                foreach (DataPoint datapoint in datapoints)
                {
                    // A space as the second character of a title marks a child line, which is
                    // indented 15px. Titles need at least two characters, since Substring(1, 1)
                    // throws otherwise.
                    string paymentsChildCss = datapoint.Title.Substring(1, 1) == " " ? "padding-left: 15px;" : string.Empty;
                    AddPrintedLine(EncloseTableRow(new[]
                                                       {"<tr>",
                                                        string.Format("	<td style='text-align:left; {0}'>{1}</td>", paymentsChildCss, datapoint.Title),
                                                        string.Format("	<td style='text-align:right;'>{0:C2}</td>", datapoint.Value),
                                                        "</tr>"}));
                }

                // A total of zero means "not supplied", so the footer falls back to summing the
                // values. For example, values 10 and 5 with total 0 print 15.00, and an explicit
                // total of 12 prints 12.00 regardless of the rows.
                AddPrintedLine(EncloseTableRow(new[]
                                                   {"<tr>",
                                                    string.Format("	<td style='text-align:right;border-top:1px solid #000000;'>{0:C2}</td>", total == default(decimal) ? datapoints.Sum(dp => dp.Value) : total),
                                                    "</tr>"}));
            }
            else
            {
                AddPrintedLine(EncloseTableRow(new[]
                                                   {"<tr>",
                                                    "	<td style='text-align:left;'>None</td>",
                                                    string.Format("	<td style='text-align:right;'>{0:C2}</td>", 0),
                                                    "</tr>"}));
            }
        }

        #endregion AddTwoColumnDataPointDetails methods

        #region AddThreeColumnDataPointDetails methods

        /// <summary>
        /// Copies media points into DataPoints and computes its own footer total. Only entries
        /// whose Key parses as a PaymentType count toward it, and Enum.TryParse also accepts
        /// numeric strings. That total replaces the caller's.
        /// </summary>
        private void AddThreeColumnDataPointDetails(string title, List<MediaDataPoint> mediaDataPoints, decimal total = 0M)
        {
            List<DataPoint> dataPoints = new List<DataPoint>();
            decimal paymentsTotal = default(decimal);
            foreach (MediaDataPoint mediaDataPoint in mediaDataPoints)
            {
                DataPoint dataPoint = new DataPoint()
                {
                    Key = mediaDataPoint.Key,
                    Quantity = mediaDataPoint.Quantity,
                    Scale = mediaDataPoint.Scale,
                    Title = mediaDataPoint.Title,
                    Value = mediaDataPoint.Value
                };
                dataPoints.Add(dataPoint);
                PaymentType paymentType;
                if (Enum.TryParse<PaymentType>(mediaDataPoint.Key, out paymentType))
                {
                    // For example, an entry whose key parses, valued 20, plus one whose key does
                    // not, valued 5, give a footer of 20.00. If no key parses, the total stays 0
                    // and the DataPoint overload prints the full sum, 25.00.
                    paymentsTotal += mediaDataPoint.Value;
                }

            }

            AddThreeColumnDataPointDetails(title, dataPoints, paymentsTotal);
        }

        /// <summary>
        /// Same layout as the two-column version, with a Quantity column added. The child indent
        /// from a space in the second title character is applied to both the title and quantity
        /// cells, and the zero-total footer falls back to the sum of values.
        /// </summary>
        private void AddThreeColumnDataPointDetails(string title, List<DataPoint> datapoints, decimal total = 0M)
        {
            AddPrintedLine(EncloseTableRow(new[] { "<tr>", string.Format("	<td style='background-color: #d0d0d0;'>{0}</td>", title), "</tr>" }));

            if (datapoints != null
             && datapoints.Count > 0)
            {
                foreach (DataPoint datapoint in datapoints)
                {
                    string paymentsChildCss = datapoint.Title.Substring(1, 1) == " " ? "padding-left: 15px;" : string.Empty;
                    AddPrintedLine(EncloseTableRow(new[]
                                                       {"<tr>",
                                                        string.Format("	<td width='135' style='text-align:left; {0}'>{1}</td>", paymentsChildCss, datapoint.Title),
                                                        string.Format("	<td width='40' style='text-align:right; {0}'>{1}</td>", paymentsChildCss, datapoint.Quantity),
                                                        string.Format("	<td width='80' style='text-align:right;'>{0:C2}</td>", datapoint.Value),
                                                        "</tr>"}));
                }

                AddPrintedLine(EncloseTableRow(new[]
                                                   {"<tr>",
                                                    string.Format("	<td style='text-align:right;border-top:1px solid #000000;'>{0:C2}</td>", total == default(decimal) ? datapoints.Sum(dp => dp.Value) : total),
                                                    "</tr>"}));
            }
            else
            {
                AddPrintedLine(EncloseTableRow(new[]
                                                   {"<tr>",
                                                    "	<td style='text-align:left;'>None</td>",
                                                    string.Format("	<td style='text-align:right;'>{0:C2}</td>", 0),
                                                    "</tr>"}));
            }
        }

        #endregion AddThreeColumnDataPointDetails methods

        /// <summary>
        /// Truncates a string to at most maxLength characters and returns null or empty input as it
        /// is. It is used to fit server names into the payment listing.
        /// </summary>
        public string Left(string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            // A negative length is treated as its absolute value, so -8 behaves like 8. Math.Abs
            // throws OverflowException for int.MinValue.
            maxLength = Math.Abs(maxLength);

            // For example, "Alexandra" with 8 returns "Alexandr", while "Sam" is returned
            // unchanged.
            if (value.Length > maxLength)
            {
                return value.Substring(0, maxLength);
            }
            else
            {
                return value;
            }
        }
    }
}
