/*
 * Base class for report data containers that export themselves as CSV. ExportToCSV serializes the
 * container to XML and loads an embedded XSLT stylesheet chosen by TransformTemplate. It then
 * writes the transform output to a date-named file that FileExportPath places under
 * ExportBasePath\csv, creating the folder when needed. Both settings are XmlIgnore, so they stay
 * out of the XML the stylesheet reads.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;

namespace Renrotec.Reports.Classes
{
    public abstract class ReportableBase<T>
    {
        [XmlIgnore]
        public XSLTemplate TransformTemplate 
        {
            get
            {
                return _transformTemplate;
            }
            set
            {
                _transformTemplate = value;
            }
        }

        [XmlIgnore]
        public string ExportBasePath { get; set; }

        /// <summary>
        /// ListOfItem is also the stylesheet the export switch falls back to.
        /// </summary>
        private XSLTemplate _transformTemplate = XSLTemplate.ListOfItem;

        /// <summary>
        /// If reading the application's startup folder throws, exports go under the C drive root
        /// instead.
        /// </summary>
        public ReportableBase()
        {
            try
            {
                ExportBasePath = Application.StartupPath;
            }
            catch
            {
                ExportBasePath = @"c:\";
            }
        }

        /// <summary>
        /// Passes T as the serialization type, so a subclass declared as ReportableBase&lt;Self&gt;
        /// is serialized as its own concrete type.
        /// </summary>
        public virtual void ExportToCSV(string filenameBase, DateTime reportStartDate, DateTime reportEndDate)
        {
            ExportToCSV<T>(this, filenameBase, reportStartDate, reportEndDate);
        }

        /// <summary>
        /// dataset must be castable to TContainer, or the cast below throws before anything is
        /// written.
        /// </summary>
        public void ExportToCSV<TContainer>(Object dataset, string filenameBase, DateTime reportStartDate, DateTime reportEndDate)
        {
            //Create Xml Document
            XmlSerializer xsSubmit = new XmlSerializer(typeof(TContainer));
            var xml = Renrotec.Common.Utilities.XmlUtils.SerializeObject((TContainer)dataset, xsSubmit);
            // Strips one leading character when the serialized text does not start with '<', so
            // the reader begins at markup; only a single character is ever removed.
            if (xml.Substring(0, 1) != "<") 
                xml = xml.Substring(1);
            var xPathDoc = new XPathDocument(XmlReader.Create(new StringReader(xml)));

            //Transform the xml into csv
            XslCompiledTransform xslTransform = new XslCompiledTransform();

            // Only DSRByDayPart and ArrayOfItem have dedicated stylesheets; ListOfItem and any
            // other value use the ListOfItem one.
            switch (TransformTemplate)
            {
                case XSLTemplate.DSRByDayPart:
                    xslTransform.Load(XmlReader.Create(new StringReader(Properties.Messages.DSRByDayPart)));
                    break;
                case XSLTemplate.ArrayOfItem:
                    xslTransform.Load(XmlReader.Create(new StringReader(Properties.Messages.ArrayOfItem)));
                    break;
                default:
                    xslTransform.Load(XmlReader.Create(new StringReader(Properties.Messages.ListOfItem)));
                    break;
            }

            string exportPath = FileExportPath(filenameBase, reportStartDate, reportEndDate);

            // The writer creates the file at exportPath, replacing an existing file of the same
            // name, and receives the stylesheet's output; a null encoding means UTF-8.
            using (XmlTextWriter csvWriter = new XmlTextWriter(exportPath, null))
            {
                xslTransform.Transform(xPathDoc, null, csvWriter);
                csvWriter.Flush();
                csvWriter.Close();
            }
            xslTransform = null;
        }

        /// <summary>
        /// Returns ExportBasePath\csv\ followed by a date-prefixed name. A single day gives
        /// YYYYMMDDname.csv and a range gives YYYYMMDD-YYYYMMDDname.csv, with the dates placed
        /// before the supplied name.
        /// </summary>
        protected string FileExportPath(string filename, DateTime reportStartDate, DateTime reportEndDate)
        {
            string exportFileNameWithPath = string.Empty;

            //one day == "CSVFILENAMEYYYYMMDD.csv"
            //multiday == "CSVFILENAMEYYYYMMDD-YYYYMMDD.csv"

            if (reportStartDate.Date != reportEndDate.Date)
            {
                filename = string.Format("{0}{1}{2}-{3}{4}{5}{6}.csv", reportStartDate.Year, LeadZeros(reportStartDate.Month), LeadZeros(reportStartDate.Day),
                    reportEndDate.Year, LeadZeros(reportEndDate.Month), LeadZeros(reportEndDate.Day), filename);
            }
            else
                filename = string.Format("{0}{1}{2}{3}.csv", reportStartDate.Year, LeadZeros(reportStartDate.Month), LeadZeros(reportStartDate.Day), filename);

            // Creates the csv subfolder on first export; the path is joined with backslashes
            // rather than Path.Combine.
            if (!Directory.Exists(ExportBasePath + @"\csv"))
                Directory.CreateDirectory(ExportBasePath + @"\csv");

            exportFileNameWithPath = string.Format(@"{0}\csv\{1}", ExportBasePath, filename);

            return exportFileNameWithPath;
        }

        /// <summary>
        /// Pads to two digits: 7 becomes "07", while 12 stays "12".
        /// </summary>
        private static string LeadZeros(int number)
        {
            String txt = "";
            if (number < 10)
                txt = "0";
            return txt + number.ToString();
        }

        /// <summary>
        /// Chooses the embedded stylesheet ExportToCSV applies to the serialized container.
        /// </summary>
        public enum XSLTemplate
        {
            ListOfItem,
            ArrayOfItem,
            DSRByDayPart
        }       
    }
}
