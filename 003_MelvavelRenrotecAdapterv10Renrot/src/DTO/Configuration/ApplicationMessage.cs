/*
 * Holds one application message record: a code, full and short text, a locale and a description.
 * It also carries the MessageTypeId key alongside a MessageType reference, which this class does
 * not keep in step.
 */
#region

using System;

#endregion

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    public class ApplicationMessage
    {
        public ApplicationMessage()
        {
        }

        public Guid ApplicationMessageId { get; set; }

        public string Code { get; set; }

        public string Message { get; set; }

        public string Locale { get; set; }

        public string Description { get; set; }

        public string ShortMessage { get; set; }

        public Guid MessageTypeId { get; set; }

        public virtual MessageType MessageType { get; set; }
    }
}
