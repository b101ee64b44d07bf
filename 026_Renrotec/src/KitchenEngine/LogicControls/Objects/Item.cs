/*
 * Describes one kitchen item for XML output, with ID, type, name, category, quantity, station,
 * pre-modifier, color and condiments. The constructor creates an empty PreModifier and condiment
 * list so neither is null on a new item. Quantity and ItemColor are written only when their
 * ShouldSerialize methods return true.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
namespace Renrotec.KitchenEngine.LogicControls.Objects
{
    public class Item
    {
        
        #region Construction

        public Item()
        {
            ItemPreModifier = new PreModifier();
            Condiment = new List<Condiment>();
        }

        #endregion

        #region Fields
        [XmlElement("ID")]
        public string ItemID { get; set; }
        [XmlElement("TransType")]
        public Enum.ItemTransType ItemTransType { get; set; }
        [XmlElement("Name")]
        public string ItemName { get; set; }
        [XmlElement("Category")]
        public string Category { get; set; }

        [XmlElement("Quantity")]
        public int Quantity { get; set; }

        /// <summary>
        /// XmlSerializer finds this method by its name pattern; Int32.MinValue means no quantity,
        /// so a quantity of 0 is still written.
        /// </summary>
        public bool ShouldSerializeQuantity()
        {
            return Quantity != Int32.MinValue;
        }
        [XmlElement("KDSStation")]
        public string KDSStation { get; set; }
        [XmlElement("PreModifier")]
        public PreModifier ItemPreModifier { get; set; }

        [XmlElement("Color")]
        public Color ItemColor { get; set; }        

        /// <summary>
        /// Leaves out the Color element entirely when no color has been set.
        /// </summary>
        public bool ShouldSerializeItemColor()
        {
            return ItemColor != null; 
        }


        /// <summary>
        /// XmlElement on a list writes each condiment as its own Condiment element directly inside
        /// the item, with no wrapping list element.
        /// </summary>
        [XmlElement("Condiment")]
        public List<Condiment> Condiment { get; set; }   
             
        #endregion
    }
}
