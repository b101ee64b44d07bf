/*
 * Entity for a message type row, with a required ntext Type, whose ApplicationMessages collection
 * holds the messages that reference it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{

    public partial class MessageType
    {
        public MessageType()
        {
            // The set starts empty so messages can be added to a new instance without a null
            // check.
            this.ApplicationMessages = new HashSet<ApplicationMessage>();
        }

        public System.Guid MessageTypeId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Type { get; set; }

        public virtual ICollection<ApplicationMessage> ApplicationMessages { get; set; }
    }
}
