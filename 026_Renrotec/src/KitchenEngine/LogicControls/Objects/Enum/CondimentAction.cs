/*
 * Condiment actions that XML serialization writes as signed numbers, 1 or -1.
 */
using System;
using System.Xml.Serialization;

namespace Renrotec.KitchenEngine.LogicControls.Objects.Enum
{
    public enum CondimentAction
    {
        [XmlEnum("1")]
        Add = 1,
        [XmlEnum("-1")]
        Delete = -1,
    }
}
