/*
 * Holds the check rows of a check-listing report and writes them to CSV. When Report is
 * CheckListingWithComponents, ExportToCSV writes a header, then one row per component. An item
 * with no components gets one row of its own, and a check with no items gets one row too. Each row
 * repeats its check's columns ahead of the item and component columns. With the other Report
 * value, the export is handed to the base class. Enquote formats every field.
 * CheckListingDataWithType only carries a serializable list of typed check records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.Check
{
    [Serializable]
    public class CheckListingData : ReportableBase<CheckListingData>
    {
        /// <summary>
        /// The check list the CSV export walks. It starts empty, so Count is 0 rather than a null
        /// list.
        /// </summary>
        [XmlArray]
        public List<CheckListingRecord> Checks = new List<CheckListingRecord>();
        /// <summary>
        /// Because of this default, ExportToCSV hands off to the base export unless a caller sets
        /// Report to CheckListingWithComponents first.
        /// </summary>
        private ReportType _report = ReportType.CheckListingWithoutComponents;

        /// <summary>
        /// Kept out of XML, so the report choice has to be set again after deserializing.
        /// </summary>
        [XmlIgnore()]
        public ReportType Report
        {
            get { return this._report; }
            set { this._report = value; }
        }

        public enum ReportType
        {
            CheckListingWithoutComponents,
            CheckListingWithComponents,
        }

        public CheckListingData()
        { }

        public override void ExportToCSV(string filename, DateTime reportStartDate, DateTime reportEndDate)
        {
            if (this.Report == ReportType.CheckListingWithComponents)
            {
                // Gives the first item of the first check a blank component when it has none. That
                // item's row then ends with "0" in ComponentPrice, while other component-less
                // items get three empty fields. The record is added to Checks itself, so it stays
                // there after the export.
                if (this.Checks.Count > 0 && this.Checks[0].Items.Count > 0 && this.Checks[0].Items[0].Components.Count == 0)
                {
                    this.Checks[0].Items[0].Components.Add(new Classes.Component.ComponentListingRecord { ComponentName = string.Empty, ComponentPrice = 0, Half = string.Empty });
                }
                
                var sb = new StringBuilder();
                // The 22 column names: 13 check fields, 6 item fields and 3 component fields, in
                // the same order the rows below append them.
                sb.AppendLine("\"BusinessDate\",\"CheckNumber\",\"Area\",\"Location\",\"ItemSales\",\"AppliedAdjustments\",\"Gratuities\",\"MediaCollected\",\"CreditPayments\",\"CashPayments\",\"CreditTips\",\"TaxCollected\",\"CheckVsMedia\",\"ItemName\",\"ItemPrice\",\"ItemTaxCollected\",\"ItemAppliedAdjustments\",\"SentForPrepOn\",\"DayPart\",\"ComponentName\",\"ComponentPrice\",\"Half\"");

                // Creates the file, or truncates an existing one, and writes the header. The
                // StreamWriter below opens the same path in append mode (true), so rows follow the
                // header instead of replacing it. Both calls must therefore resolve to the same
                // path.
                File.WriteAllText(base.FileExportPath(filename, reportStartDate, reportEndDate), sb.ToString());

                using (StreamWriter writer = new StreamWriter(base.FileExportPath(filename, reportStartDate, reportEndDate), true))
                {
                    foreach (var check in this.Checks)
                    {
                        StringBuilder checklineData = new StringBuilder();

                        // Every check column is written with a trailing comma, because more
                        // columns always follow on the row.
                        checklineData.Append(this.Enquote(check.BusinessDate.ToString("yyyy-MM-dd"), false));
                        checklineData.Append(this.Enquote(check.CheckNumber, false));
                        checklineData.Append(this.Enquote(check.Area, false));
                        checklineData.Append(this.Enquote(check.Location, false));
                        checklineData.Append(this.Enquote(check.ItemSales, false));
                        checklineData.Append(this.Enquote(check.AppliedAdjustments, false));
                        checklineData.Append(this.Enquote(check.Gratuities, false));
                        checklineData.Append(this.Enquote(check.MediaCollected, false));
                        checklineData.Append(this.Enquote(check.CreditPayments, false));
                        checklineData.Append(this.Enquote(check.CashPayments, false));
                        checklineData.Append(this.Enquote(check.CreditTips, false));
                        checklineData.Append(this.Enquote(check.TaxCollected, false));
                        checklineData.Append(this.Enquote(check.CheckVsMedia, false));

                        if (check.Items != null && check.Items.Count > 0)
                        {
                            foreach (var item in check.Items)
                            {
                                StringBuilder itemlineData = new StringBuilder();
                                // Copies the check prefix into a new builder, so checklineData
                                // stays unchanged for the next item of the same check.
                                itemlineData.Append(checklineData);
                              
                                itemlineData.Append(this.Enquote(item.ItemName, false));
                                itemlineData.Append(this.Enquote(item.ItemPrice, false));
                                itemlineData.Append(this.Enquote(item.ItemTaxCollected, false));
                                itemlineData.Append(this.Enquote(item.ItemAppliedAdjustments, false));
                                // The "o" round-trip format writes the full date, the time to
                                // seven fractional digits and the offset or kind marker.
                                itemlineData.Append(this.Enquote(item.SentForPrepOn.ToString("o"), false));
                                itemlineData.Append(this.Enquote(item.DayPart, false));

                                if (item.Components != null && item.Components.Count > 0)
                                {
                                    foreach (var component in item.Components)
                                    {
                                        StringBuilder componentlineData = new StringBuilder();
                                        // Same copy pattern one level down: each component row
                                        // starts from an untouched item prefix.
                                        componentlineData.Append(itemlineData);
                                        
                                        componentlineData.Append(this.Enquote(component.ComponentName, false));
                                        componentlineData.Append(this.Enquote(component.ComponentPrice, false));
                                        // Half is the row's last column, so endOfLine drops the
                                        // trailing comma before the newline.
                                        componentlineData.Append(this.Enquote(component.Half, true));
                                        componentlineData.Append(Environment.NewLine);
                                        
                                        writer.Write(componentlineData.ToString());
                                    }
                                }
                                else
                                {
                                    // Three empty quoted fields fill ComponentName, ComponentPrice
                                    // and Half, so the row still has 22 columns.
                                    itemlineData.Append("\"\",\"\",\"\"" + Environment.NewLine);
                                    writer.Write(itemlineData.ToString());
                                }
                            }
                        }
                        else
                        { 
                            // Nine empty fields stand in for the six item and three component
                            // columns of a check with a null or empty item list.
                            checklineData.Append("\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\""+Environment.NewLine);
                            writer.Write(checklineData.ToString());
                        }
                    }
                    // Pushes buffered rows to the file before the writer closes. The using block's
                    // own dispose comes after this and adds nothing further.
                    writer.Flush();
                    writer.Close();
                    writer.Dispose();
                }
            }
            else
                base.ExportToCSV(filename, reportStartDate, reportEndDate);
        }

        /// <summary>
        /// Quotes are doubled, so a value holding a quote or line break stays in one CSV field;
        /// null becomes an empty field.
        /// </summary>
        private string Enquote(object val, bool endOfLine = false)
        {
            // Example: the value 5 "oz" becomes "5 ""oz""" followed by a comma; with endOfLine
            // true, no comma is added. The value is turned into text by string.Format, so numbers
            // and dates take the current culture's format.
            return string.Format("\"{0}\"{1}", string.Format("{0}", val).Replace("\"", "\"\""), (endOfLine ? "" : ","));
        }
    }

    [Serializable]
    public class CheckListingDataWithType : ReportableBase<CheckListingDataWithType>
    {
        /// <summary>
        /// Only a typed check list; this class adds no export logic of its own.
        /// </summary>
        [XmlArray]
        public List<CheckListingRecordWithType> Checks = new List<CheckListingRecordWithType>();
    }
}
