/*
 * Data-contract shape carrying only a title, serialized as "title" and omitted when null.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Chowly
{
    [Serializable]
    [DataContract]
    public class ChowlyOrderOpenItem
    {
        [DataMember(Name = "title",
            EmitDefaultValue = false)]
        public string Title { get; set; }
    }
}
