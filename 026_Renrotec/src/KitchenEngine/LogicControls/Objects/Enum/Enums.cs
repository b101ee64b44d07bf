/*
 * Declares the transaction-type, condiment-action and order-status values used by the XML objects;
 * XmlSerializer writes each as its member name.
 */
using System;

namespace Renrotec.KitchenEngine.LogicControls.Objects.Enum
{
    public enum OrderTransType { NEW, UPDATE, VOID ,PARK , NUL };
    public enum ItemTransType { NEW, UPDATE, VOID };
    public enum CondimentTransType { NEW, UPDATE, VOID };
    public enum CondimentAction { NEW, UPDATE, VOID };
    public enum OrderStatus { OPEN, CLOSED };//Status of the order
}
