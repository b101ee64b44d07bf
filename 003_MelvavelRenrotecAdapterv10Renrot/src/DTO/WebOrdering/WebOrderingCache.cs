/*
 * Two plain containers nest the DataDefinition aggregate: WebOrderingCacheContainer holds a
 * WebOrderingCache under RenrotecMenuConfiguration, and that cache holds DataDefinitions.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    public class WebOrderingCacheContainer {
        
        public WebOrderingCache RenrotecMenuConfiguration {
            get;
            set;
        }
    }
    
    public class WebOrderingCache {
        
        public DataDefinition DataDefinitions {
            get;
            set;
        }
    }
    
}
