using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    /// <summary>
    /// A game a site offers with a menu item purchase (see GameDefinition).
    /// </summary>
    [Serializable]
    [DataContract]
    public class Game
    {
        [DataMember]
        public Guid GameId { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
