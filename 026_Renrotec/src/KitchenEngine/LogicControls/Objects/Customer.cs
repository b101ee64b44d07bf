/*
 * Wraps a customer's phone number, written as a Phone XML element.
 */
using System.Xml.Serialization;
namespace Renrotec.KitchenEngine.LogicControls.Objects
{
    public class Customer
    {
        #region Fields

        [XmlElement("Phone")]
        public string Phone { get; set; }

        #endregion
    }
}
