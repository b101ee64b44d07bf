using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Event published on a topic, that devices listen to.
    /// </summary>
    public class EventType
    {
        public EventType()
        {
            // Starts empty so links can be added without a null check.
            this.DeviceEventTypes = new HashSet<DeviceEventType>();
        }

        public System.Guid EventTypeId { get; set; }
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        /// <summary>
        /// The key behind Topic below; the property name is also the column name, so it must not
        /// change.
        /// </summary>
        public System.Guid Topic_TopicId { get; set; }
        public virtual Topic Topic { get; set; }
        public virtual ICollection<DeviceEventType> DeviceEventTypes { get; set; }
    }
}
