/*
 * A pre-order held for a session, with a customer name, an item list and a last change time. The
 * constructor stamps LastModifiedDate with local time, marks the pre-order local and starts an
 * empty item list. Nothing here updates the stamp when items change.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.DAL.DTO.PreOrder
{
    [Serializable]
    [DataContract()]
    public class PreOrder
    {
        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember()]
        public int PreOrderId { get; set; }

        [DataMember()]
        public bool IsLocal { get; set; }

        [DataMember()]
        public string CustomerName { get; set; }

        [DataMember()]
        public DateTime LastModifiedDate { get; set; }

        [DataMember()]
        public List<OrderItem> OrderItems { get; set; }

        public PreOrder()
        {
            LastModifiedDate = DateTime.Now;
            IsLocal = true;
            OrderItems = new List<OrderItem>();
        }
    }
}
