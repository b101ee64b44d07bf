/*
 * Item transaction kinds, written to XML as digits 1 to 4 that match their numeric values.
 */
using System;
using System.Xml.Serialization;

namespace Renrotec.KitchenEngine.LogicControls.Objects.Enum
{
    public enum ItemTransType
    {
        [XmlEnum("1")]
        New = 1,
        [XmlEnum("2")]
        Delete,
        [XmlEnum("3")]
        Modify,
        [XmlEnum("4")]
        Reserved,
    }
}
