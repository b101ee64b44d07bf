/*
 * Maps a color element whose BG and FG integers are XML attributes and whose text content becomes
 * Value.
 */
using Renrotec.DAL;
using Renrotec.KitchenEngine.LogicControls.Objects;

using System.Xml.Serialization;
namespace Renrotec.KitchenEngine.LogicControls.Objects
{    
    public class Color
	{
        [XmlAttribute("BG")]
        public int BG { get; set; }

        [XmlAttribute("FG")]
        public int FG { get; set; }

        [XmlText()]
        public string Value { get; set; }

        
	}
}
