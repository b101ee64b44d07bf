/*
 * Holds an order's message count and two message strings, written as the Count, S0 and S1 XML
 * elements.
 */
using System.Xml.Serialization;
namespace Renrotec.KitchenEngine.LogicControls.Objects
{
    public class OrderMessages
    {
        #region Fields

        [XmlElement("Count")]
        public int OrderMessagesCount { get; set; }
        [XmlElement("S0")]
        public string OrderMessagesS0 { get; set; }
        [XmlElement("S1")]
        public string OrderMessagesS1 { get; set; }

        #endregion
    }
}
