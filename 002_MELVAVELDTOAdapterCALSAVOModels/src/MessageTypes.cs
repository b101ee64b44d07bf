/*
 * Maps a Guid key to a text Type label; both members are serialized under their property names.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class MessageTypes
	{
		[DataMember()]
		public System.Guid MessageTypeId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.String Type
		{
			
			get;
			set;
		}
	}
}
