/*
 * Concept record holding a Guid identifier and a name.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class Concept
    {
        public Guid ConceptId { get; set; }

        public string Name { get; set; }
    }
}
