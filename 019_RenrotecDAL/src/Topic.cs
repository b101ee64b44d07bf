/*
 * Holds a topic with a required text name and description and the event types linked to it. The
 * constructor seeds that collection empty, so event types can be added to a new topic at once.
 */
namespace Renrotec.DAL
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    
public class Topic
{

    public Topic()
    {

        this.EventTypes = new HashSet<EventType>();

    }


    public System.Guid TopicId { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string Name { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "ntext")]
    [Required]
    public string Description { get; set; }



    public virtual ICollection<EventType> EventTypes { get; set; }

}

}
