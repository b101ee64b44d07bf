/*
 * A serializable workflow record with a Guid key, a name, a description and an optional integer
 * code.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    /// Only members marked DataMember are written by the data contract serializer, so a new
    /// property needs that attribute.
    /// </summary>
    [DataContract]
    [Serializable]
    public class Workflows
    {
		[DataMember]
		public System.Guid WorkflowId { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public Nullable<int> WorkflowCode { get; set; }

		
    }
}
