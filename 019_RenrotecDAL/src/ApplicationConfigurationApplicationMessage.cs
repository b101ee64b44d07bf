/*
 * Join row for the many-to-many link between configurations and messages. It has its own Guid key
 * plus both foreign keys, and its virtual navigations reach each side.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Link between an application configuration and one of its messages.
    /// </summary>
    public class ApplicationConfigurationApplicationMessage
    {
        public System.Guid ApplicationConfigurationApplicationMessageId { get; set; }
        public System.Guid ApplicationConfigurationId { get; set; }
        public System.Guid ApplicationMessageId { get; set; }
        public virtual ApplicationConfiguration ApplicationConfiguration { get; set; }
        public virtual ApplicationMessage ApplicationMessage { get; set; }
    }
}
