/*
 * Top-level data contract for a site's menu, made of DataDefinitions and MenuDefinitions sections,
 * the site's Guid, a timestamp and a version string.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu {
    using System;
    using System.Runtime.Serialization;
    using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures;
    
    
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class SiteMenu {
        
        [DataMemberAttribute()]
        public DataDefinitions DataDefinitions {
            get;
            set;
        }

        [DataMemberAttribute()]
        public MenuDefinitions MenuDefinitions {
            get;
            set;
        }
        
        [DataMemberAttribute()]
        public System.Guid SiteId {
            get;
            set;
        }
        
        /// <summary>
        /// DateTimeOffset stores the offset along with the time, so the timestamp keeps its offset
        /// through serialization.
        /// </summary>
        [DataMemberAttribute()]
        public System.DateTimeOffset TimeStamp {
            get;
            set;
        }
        
        /// <summary>
        /// Free text; nothing in this class parses or compares it.
        /// </summary>
        [DataMemberAttribute()]
        public string Version {
            get;
            set;
        }
    }
}
