/*
 * Describes one condiment as the XML child elements ID, TransType, Name and Action; XmlSerializer
 * writes the two enum values by their member names.
 */
using System;
using System.Xml.Serialization;
namespace Renrotec.KitchenEngine.LogicControls.Objects
{
    public class Condiment
    {
        #region Construction

        /// <summary>
        /// Public parameterless constructor, as XmlSerializer needs to create instances.
        /// </summary>
        public Condiment()
        {
        }

        #endregion

        #region Fields

        [XmlElement("ID")]
        public string CondimentID { get; set; }
        [XmlElement("TransType")]
        public Enum.CondimentTransType CondimentTransType{ get; set; }
        [XmlElement("Name")]
        public string CondimentName { get; set; }
        [XmlElement("Action")]
        public Enum.CondimentAction Action { get; set; }



        #endregion


    }
}
