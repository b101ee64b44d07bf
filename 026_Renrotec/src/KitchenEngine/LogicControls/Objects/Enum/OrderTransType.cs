/*
 * Order transaction kinds whose XML strings equal their numeric values, from New as 1 to
 * AskForKitchenStatus as 5.
 */
using System;
using System.Xml.Serialization;

namespace Renrotec.KitchenEngine.LogicControls.Objects.Enum
{
    public enum OrderTransType
    {
        [XmlEnum("1")]
        New = 0x01,

        [XmlEnum("2")]
        Delete = 0x02,

        [XmlEnum("3")]
        Modify = 0x03,

        [XmlEnum("4")]
        Reserved = 0x04,

        [XmlEnum("5")]
        AskForKitchenStatus = 0x05
    }
}
