/*
 * Builds a point-of-sale check record in memory and writes it to disk as an XML file. Callers fill
 * in a POSiCheckXML and its nested check, item and payment objects, pick a POSiXMLType, and get a
 * free path from ExportFileName. They then call Save, which serializes the object with
 * XmlSerializer, strips the XML declaration and renames the root element to match the type. Dates
 * and flags are kept as DateTime and bool values, and exposed to the serializer through string
 * properties that format them. Optional elements are left out through the serializer's matching
 * "Specified" properties.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Renrotec.SDSEngine.QSRAdapter.Emulation
{
    /// <summary>
    /// Both Save and ExportFileName switch on this value: Save uses it to rename the root element,
    /// and ExportFileName uses it to choose the file-name prefix.
    /// </summary>
    public enum POSiXMLType
    {
        SendOrder,
        PrintCheck,
        CloseCheck,
        CancelledCheck
    }
    
    [Serializable]
    [XmlRoot(Namespace = "",
         ElementName = "CheckFinalization")]
    public class POSiCheckXML
    {
        /// <summary>
        /// Marked XmlIgnore, so it never appears in the output; Save reads it only to decide the
        /// root element name.
        /// </summary>
        [XmlIgnore]
        public POSiXMLType CheckType { get; set; }
        public string StoreNumber { get; set; }

        [XmlIgnore]
        public DateTime BusinessDate { get; set; }
        /// <summary>
        /// XmlSerializer only writes a property that has a public setter, so one is declared here;
        /// because it throws, these objects can be serialized but not read back with XmlSerializer.
        /// </summary>
        [XmlElement(ElementName = "BusinessDate")]
        public string XMLBusinessDate
        {
            // Month comes first, then day, then a four-digit year; the time of day is dropped.
            get { return BusinessDate.ToString("MM/dd/yyyy"); }
            set { throw new Exception("Read-only property. Use non-XML prefixed property"); }
        }

        [XmlIgnore]
        public DateTime TransactionDate { get; set; }
        [XmlElement(ElementName = "TransactionDate")]
        public string XMLTransactionDate
        {
            get { return TransactionDate.ToString("MM/dd/yyyy"); }
            set { throw new Exception("Read-only property. Use non-XML prefixed property"); }
        }

        [XmlIgnore]
        public DateTime TransactionTime { get; set; }
        [XmlElement(ElementName = "TransactionTime")]
        public string XMLTransactionTime
        {
            get { return TransactionTime.ToString("HH:mm:ss"); }
            set { throw new Exception("Read-only property. Use non-XML prefixed property"); }
        }

        /// <summary>
        /// Check and Payment are expected to be non-null; the constructor creates both with empty
        /// headers.
        /// </summary>
        [XmlElement(typeof(CheckDetails))]
        public CheckDetails Check { get; set; }
        
        [XmlElement(typeof(PaymentDetails))]
        public PaymentDetails Payment { get; set; }

        [XmlIgnore]
        public bool Adjustment { get; set; }
        /// <summary>
        /// Writes "Y" or "N" rather than the serializer's default true/false.
        /// </summary>
        [XmlElement(ElementName = "Adjustment")]
        public string XMLAdjustment
        {
            get { return BoolAsYN(Adjustment); }
            set { throw new Exception("Read-only property. Use non-XML prefixed property"); }
        }

        [XmlIgnore]
        public bool Overring { get; set; }
        [XmlElement(ElementName = "Overring")]
        public string XMLOverring
        {
            get { return BoolAsYN(Overring); }
            set { throw new Exception("Read-only property. Use non-XML prefixed property"); }
        }

        [XmlIgnore]
        public bool Training { get; set; }
        [XmlElement(ElementName = "Training")]
        public string XMLTraining
        {
            get { return BoolAsYN(Training); }
            set { throw new Exception("Read-only property. Use non-XML prefixed property"); }
        }
        [XmlIgnore] 
        public bool TrainingSpecified { get { return Training; } }

        public int OverringManagerNumber { get; set; }
        /// <summary>
        /// The serializer omits OverringManagerNumber when this returns false, which is the case
        /// for zero or any negative number.
        /// </summary>
        [XmlIgnore]
        public bool OverringManagerNumberSpecified { get { return OverringManagerNumber > 0; } }

        public string OverringManagerName { get; set; }
        /// <summary>
        /// A null or empty manager name leaves the element out entirely.
        /// </summary>
        [XmlIgnore]
        public bool OverringManagerNameSpecified { get { return !string.IsNullOrEmpty(OverringManagerName); } }

        /// <summary>
        /// Each date is stamped with its own DateTime.Now call, so the three values may differ by a
        /// few ticks. The item list starts empty and is never null. Payment.PaymentDetail is not
        /// created here.
        /// </summary>
        public POSiCheckXML()
        {
            BusinessDate = DateTime.Now;
            TransactionDate = DateTime.Now;
            TransactionTime = DateTime.Now;

            Check = new CheckDetails();
            Check.Header = new CheckHeader();
            Check.Items = new List<Item>();

            Payment = new PaymentDetails();
            Payment.PaymentHeader = new PaymentHeader();
        }

        /// <summary>
        /// The output is a fragment with no XML declaration, and its root element name depends on
        /// CheckType.
        /// </summary>
        public static void Save(POSiCheckXML posiCheck, string exportFilePath)
        {
            // A bare file name has an empty directory part, and that also fails this check and
            // throws.
            if (!Directory.Exists(Path.GetDirectoryName(exportFilePath)))
                throw new DirectoryNotFoundException();            

            var sb = new StringBuilder();
            string fileContents;
            using (var writer = new StringWriter(sb))
            {
                var xmlSerializer = new XmlSerializer(typeof(POSiCheckXML));
                // Adding an empty prefix mapped to an empty namespace stops the serializer from
                // writing the xsi and xsd namespace attributes on the root.
                var ns = new XmlSerializerNamespaces();
                ns.Add(string.Empty, string.Empty);
                xmlSerializer.Serialize(writer, posiCheck, ns);
                writer.Close();
            }
            // The pattern matches only the declaration line, because "." does not cross a line
            // break. Substring(1) then removes the single character that follows the removed
            // declaration.
            fileContents = Regex.Replace(sb.ToString(), @"^\<\?xml .*\?\>", "").Substring(1);

            // free-form Xml-serialization doesn't help the rootname change we want; so doing manual
            switch (posiCheck.CheckType)
            {
                // Every occurrence of the text is replaced, which covers the opening and closing
                // root tags. CloseCheck has no case and keeps the CheckFinalization name set by
                // XmlRoot.
                case POSiXMLType.SendOrder:
                    fileContents = fileContents.Replace("CheckFinalization", "PrepOrder");
                    break;
                case POSiXMLType.PrintCheck:
                    fileContents = fileContents.Replace("CheckFinalization", "PrintedOrder");
                    break;
                case POSiXMLType.CancelledCheck:
                    fileContents = fileContents.Replace("CheckFinalization", "CanceledCheck");
                    break;
            }
            
            // An existing file at this path is overwritten.
            File.WriteAllText(exportFilePath, fileContents);
        }

        private static string BoolAsYN(bool value)
        {
            if (value) return "Y";
            return "N";
        }

        /// <summary>
        /// Returns a path of the form prefix + four upper-case hex characters + ".xml", choosing
        /// the first one not already on disk. For example, with PrintCheck and a Guid beginning
        /// "1a2b3c4d", the first candidate is "P1A2B.xml".
        /// </summary>
        public static string ExportFileName(Guid checkId, POSiXMLType checkType, string exportPath)
        {
            var prefix = string.Empty;
            var exportFileName = string.Empty;

            switch (checkType)
            {
                case POSiXMLType.SendOrder:
                    prefix = "SO";
                    break;
                case POSiXMLType.PrintCheck:
                    prefix = "P";
                    break;
                case POSiXMLType.CloseCheck:
                    prefix = "D";
                    break;
                case POSiXMLType.CancelledCheck:
                    prefix = "C";
                    break;
            }

            // Removing the dashes leaves 32 hex characters.
            var id = checkId.ToString().Replace("-", "");
            // The four-character window slides one position at a time, through start offsets 0 to
            // 27, giving 28 candidate names.
            for (int lastIdChars = 0; lastIdChars < id.Length - 4; lastIdChars++)
            {
                exportFileName = Path.Combine(exportPath, string.Format("{0}{1}.xml", prefix, id.Substring(lastIdChars, 4).ToUpper()));
                if (!File.Exists(exportFileName))
                    break;
            }

            // If every candidate already exists, the loop ends on the last one tried, so the
            // returned path points to an existing file.
            return exportFileName;
        }
    }

    [Serializable]
    public class CheckDetails
    {
        [XmlElement(ElementName = "CheckHeader")]
        public CheckHeader Header { get; set; }

        /// <summary>
        /// With XmlElement on a list, each item is written as a repeated ItemDetail element
        /// directly under the check, with no wrapping list element.
        /// </summary>
        [XmlElement(ElementName = "ItemDetail")]
        public List<Item> Items { get; set; }
    }

    [Serializable]
    public class CheckHeader
    {
        public string GuestName { get; set; }

        public int CheckNumber { get; set; }

        [XmlIgnore]
        public DateTime CheckOpenDate { get; set; }  
        [XmlElement(ElementName = "CheckOpenDate")]
        public string XMLCheckOpenDate
        {
            get { return CheckOpenDate.ToString("MM/dd/yyyy"); }
            set { throw new Exception("Read-only property. Use non-XML prefixed property"); }
        }

        [XmlIgnore]
        public DateTime CheckOpenTime { get; set; }       
        [XmlElement(ElementName = "CheckOpenTime")]
        public string XMLCheckOpenTime
        {
            get { return CheckOpenTime.ToString("HH:mm:ss"); }
            set { throw new Exception("Read-only property. Use non-XML prefixed property"); }
        }

        [XmlIgnore]
        public DateTime CheckPrintTime { get; set; }       
        [XmlElement(ElementName = "CheckPrintTime")]
        public string XMLCheckPrintTime
        {
            get { return CheckPrintTime.ToString("HH:mm:ss"); }
            set { throw new Exception("Read-only property. Use non-XML prefixed property"); }
        }

        public int TerminalNumber { get; set; }
        public string TerminalName { get; set; }
        public int TableNumber { get; set; }
        public int CostCenter { get; set; }
        public string CostCenterName { get; set; }
        public int StationNumber { get; set; }
        public int ServerNumber { get; set; }
        public string ServerName { get; set; }
        public int ServerCheckNumber { get; set; }
        public int NumberInParty { get; set; }
        public decimal CheckTotal { get; set; }
        public decimal TaxTotal { get; set; }
        public decimal DiscountAmount { get; set; }
        public string DiscountCode { get; set; }
        [XmlIgnore]
        public bool DiscountCodeSpecified { get { return !string.IsNullOrEmpty(DiscountCode); } }
        public string DiscountName { get; set; }
        [XmlIgnore]
        public bool DiscountNameSpecified { get { return !string.IsNullOrEmpty(DiscountName); } }

        /// <summary>
        /// This is serialized in the serializer's own DateTime format, not in the MM/dd/yyyy form
        /// used elsewhere. The Specified check leaves it out when the value is still
        /// DateTime.MinValue or any date up to 1 January 1900.
        /// </summary>
        public DateTime AdvanceOrderDate { get; set; }
        [XmlIgnore]
        public bool AdvanceOrderDateSpecified { get { return AdvanceOrderDate > new DateTime(1900, 1, 1); } }
        public DateTime AdvanceOrderTime { get; set; }
        [XmlIgnore]
        public bool AdvanceOrderTimeSpecified { get { return AdvanceOrderTime > new DateTime(1900, 1, 1); } }
    }

    [Serializable]
    public class Item
    {
        public int ItemNumber { get; set; }
        public string ItemName { get; set; }
        public string MajorName { get; set; }
        public int MajorNumber { get; set; }
        public string MinorName { get; set; }
        public int MinorNumber { get; set; }
        public int ScreenNumber { get; set; }
        public decimal FullPrice { get; set; }
        public decimal NetPrice { get; set; }
        public int PrepSequence { get; set; }
        public string PrepSequenceName { get; set; }
        public string SendTime { get; set; }
    }

    [Serializable]
    public class PaymentDetails
    {
        public PaymentHeader PaymentHeader { get; set; }        
        /// <summary>
        /// Each payment line is written as a repeated PaymentDetails element, with no wrapping list
        /// element.
        /// </summary>
        [XmlElement(ElementName = "PaymentDetails")]
        public List<PayDetail> PaymentDetail { get; set; }
    }

    [Serializable]
    public class PaymentHeader
    {
        public int PaymentCheckNumber { get; set; }

        [XmlIgnore]
        public DateTime PaymentTime { get; set; }
        [XmlElement(ElementName = "PaymentTime")]
        public string XMLPaymentTime
        {
            // Payment time keeps only hours and minutes, unlike the other time fields, which
            // include seconds.
            get { return PaymentTime.ToString("HH:mm"); }
            set { throw new Exception("Read-only property. Use non-XML prefixed property"); }
        }

        public int StationNumber { get; set; }
        public int ServerNumber { get; set; }
        public string ServerName { get; set; }
        public int ServerCheckNumber { get; set; }
        public int CashierNumber { get; set; }
        public string CashierName { get; set; }
        public int TerminalNumber { get; set; }
        public int CashDrawer { get; set; }
    }

    [Serializable]
    public class PayDetail
    {
        public int PaymentType { get; set; }
        public string PaymentName { get; set; }
        public decimal PaymentAmount { get; set; }
        /// <summary>
        /// This is a public field rather than a property, and XmlSerializer still writes it; a
        /// value of zero leaves the element out, as with PaymentCashChange.
        /// </summary>
        public decimal PaymentAmountTendered;
        [XmlIgnore]
        public bool PaymentAmountTenderedSpecified { get { return PaymentAmountTendered != decimal.Zero; } }
        public decimal PaymentCashChange;
        [XmlIgnore]
        public bool PaymentCashChangeSpecified { get { return PaymentCashChange != decimal.Zero; } }
    }
}
