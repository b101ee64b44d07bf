/*
 * Holds an item's pre-modifier count and two pre-modifier strings as Count, S0 and S1 XML
 * elements; Item creates one in its constructor.
 */
using System.Xml.Serialization;
namespace Renrotec.KitchenEngine.LogicControls.Objects
{
    public class PreModifier
    {
        #region Fields

        [XmlElement("Count")]
        public int ItemPreModifierCount { get; set; }
        [XmlElement("S0")]
        public string ItemPreModifierS0 { get; set; }
        [XmlElement("S1")]
        public string PreModifierS1 { get; set; }

        #endregion

        #region Constructors

        public PreModifier()
        {
        }

        #endregion
    }
}
