using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using Renrotec.Common.Utils;
using Renrotec.PrintEngine.PrintManagement.Data;

namespace Renrotec.PrintEngine.PrintManagement
{
    /// <summary>
    /// An HTML receipt made by applying an XSLT template file (read from the program's Templates folder) to the receipt data as XML.
    /// </summary>
    public abstract class HtmlReceipt
    {
        /// <summary>
        /// The template's file name inside the Templates folder.
        /// </summary>
        protected abstract string TemplateFileName { get; }

        /// <summary>
        /// The e-mail subject; set by Generate.
        /// </summary>
        public string Subject { get; protected set; }

        /// <summary>
        /// The receipt data serialized as XML, the input of the template.
        /// </summary>
        public string CreateXmlData(GuestReceiptData data)
        {
            var template = TemplatePath();
            if (!File.Exists(template))
                throw new FileNotFoundException("Receipt template not found", template);

            var serializer = new XmlSerializer(typeof(GuestReceiptData));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, data);
                return writer.ToString();
            }
        }

        /// <summary>
        /// The receipt as HTML.
        /// </summary>
        public string Generate(GuestReceiptData data)
        {
            var xml = CreateXmlData(data);
            var transform = new XslCompiledTransform();
            transform.Load(TemplatePath());

            Subject = SystemSettings.Instance.GetSettingValue("Receipt", "EmailReceiptSubject");
            using (var reader = XmlReader.Create(new StringReader(xml)))
            using (var writer = new StringWriter())
            {
                transform.Transform(reader, null, writer);
                return writer.ToString();
            }
        }

        private string TemplatePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", TemplateFileName);
        }
    }

    /// <summary>
    /// The online (kiosk) order receipt.
    /// </summary>
    public class OrderReceiptOnlineTemplateReceipt : HtmlReceipt
    {
        protected override string TemplateFileName
        {
            get { return "OrderReceiptOnlineTemplate.xslt"; }
        }
    }
}
