/*
 * Entity for one message text, holding its code, locale and short form as ntext columns and a
 * required link to a message type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Message text shown by the applications, found by its code, type and locale.
    /// </summary>
    public class ApplicationMessage
    {
        public ApplicationMessage()
        {
            this.ApplicationConfigurationApplicationMessages = new HashSet<ApplicationConfigurationApplicationMessage>();
        }

        public System.Guid ApplicationMessageId { get; set; }
        /// <summary>
        /// Code and Locale are ntext, which SQL Server cannot compare with =, so a lookup by code
        /// and locale written in SQL needs a cast.
        /// </summary>
        [Column(TypeName = "ntext")]
        public string Code { get; set; }
        [Column(TypeName = "ntext")]
        public string Message { get; set; }
        [Column(TypeName = "ntext")]
        public string Locale { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        /// <summary>
        /// A required foreign key to MessageType, so every message row must name a type.
        /// </summary>
        public System.Guid MessageType_MessageTypeId { get; set; }
        [Column(TypeName = "ntext")]
        public string ShortMessage { get; set; }
        public virtual MessageType MessageType { get; set; }
        public virtual ICollection<ApplicationConfigurationApplicationMessage> ApplicationConfigurationApplicationMessages { get; set; }
    }
}
