using System;
using System.Xml.Serialization;

namespace Renrotec.KitchenEngine.LogicControls.Objects.Enum
{
    /// <summary>
    /// XmlEnum writes the number, not the name. Changing a value breaks orders already exchanged
    /// with the partner system.
    /// </summary>
    public enum OrderStatus
    {
        /// <summary>
        /// order unpaid.
        /// </summary>
        [XmlEnum("0")]
        Unpaid = 0x00,

        /// <summary>
        /// order was paid
        /// </summary>
        [XmlEnum("1")]
        Paid = 0x01,

        /// <summary>
        /// order in process.
        /// </summary>
        [XmlEnum("2")]
        InProcess = 0x02

    }
}
