/*
 * Listener type record with a Guid identifier, name and description; Device refers to it through
 * ListenerTypeID.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class ListenerType
    {
        public ListenerType()
        {
        }

        public Guid ListenerTypeId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
