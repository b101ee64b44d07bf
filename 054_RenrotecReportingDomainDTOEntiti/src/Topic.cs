/*
 * Holds a topic as a Guid key, a name and a description, and nothing else.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class Topic
    {
        public Topic()
        {
        }
    
        public System.Guid TopicId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

}
