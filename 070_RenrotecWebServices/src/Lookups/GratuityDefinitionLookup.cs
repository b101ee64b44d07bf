using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.OrderEntry.CalculationEngine.Lookups;
using Renrotec.DAL.Configuration;
using Gratuity = Renrotec.DAL.DTO.Configuration.Gratuity;

namespace Renrotec.WebServices.Lookups
{
    /// <summary>
    /// The gratuity definitions of the configuration in force.
    /// </summary>
    public class GratuityDefinitionLookup : ILookup<Gratuity>
    {
        public Gratuity SelectById(Guid id)
        {
            Gratuity gratuity;
            return OrderEntryConfiguration.Instance.Definitions.Gratuities.TryGetValue(id, out gratuity) ? gratuity : null;
        }

        public List<Gratuity> SelectAll()
        {
            return OrderEntryConfiguration.Instance.Definitions.Gratuities.Values.ToList();
        }
    }
}
