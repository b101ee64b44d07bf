/*
 * Wraps one Order element; the constructor creates an empty Order so a new transaction never holds
 * a null order.
 */
using System.Xml.Serialization;
namespace Renrotec.KitchenEngine.LogicControls.Objects
{    
    public class Transaction
    {
        #region Fields

        [XmlElement("Order")]
        public Order Order { get; set; }

        #endregion
        #region Constructors

        public Transaction()
        {
            Order = new Order();
        }

        #endregion
    }
}
