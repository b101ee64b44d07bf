/*
 * Message type record: a Guid identifier plus a type name as text.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class MessageType
    {
        public Guid MessageTypeId { get; set; }

        public string Type { get; set; }
    }
}
