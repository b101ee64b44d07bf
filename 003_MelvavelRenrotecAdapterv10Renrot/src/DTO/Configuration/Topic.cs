/*
 * Topic record with a Guid identifier, name and description; EventType refers to it by
 * Topic_TopicId.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    public class Topic
    {
        public Topic()
        {
        }

        public Guid TopicId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
