/*
 * A named course that lists the order item ids assigned to it. The id list starts empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO
{
    [Serializable]
    [DataContract()]
    public class CourseItem
    {
        private int sortOrder;

        public CourseItem()
        {
            OrderItemIds = new List<Guid>();
        }
        [DataMember()]
        public int? CourseOrder { get { return sortOrder; } set { sortOrder = value ?? 0; } }
        [DataMember()]
        public Guid CourseId { get; set; }
        [DataMember()]
        public string CourseName { get; set; }
        [DataMember()]
        public List<Guid> OrderItemIds { get; set; }
    }
}
