/*
 * Serializable container that ties one purchase menu item id to a list of game entries and an
 * on/off flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache
{
    [Serializable]
    [DataContract(Namespace = "Renrotec.Integration.DTO.MenuCache")]
    public class GameDefinition
    {
        [DataMember]
        public bool Enabled { get; set; }
        [DataMember]
	    public Guid PurchaseMenuItemId { get; set; }
        [DataMember]
        public List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite.Game> Games { get; set; }
        /// <summary>
        /// Starts Games empty so callers can add to it without a null check. DataContractSerializer
        /// does not run constructors, so a deserialized instance with no Games element keeps null.
        /// </summary>
        public GameDefinition()
        {
            this.Games = new List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite.Game>();
        }
    }
}
