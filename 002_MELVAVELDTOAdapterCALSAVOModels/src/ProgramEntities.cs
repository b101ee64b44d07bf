/*
 * Attaches an entity to a program by Guid, typed by EntityTypeId and keyed by its own Guid.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[DataContract()]
	public class ProgramEntities
	{
		[DataMember()]
		public System.Guid ProgramEntityId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid ProgramId
		{
			
			get;
			set;
		}
				/// <summary>
				/// Only EntityId is nullable here, so a row can carry a type with no specific
				/// entity.
				/// </summary>
				[DataMember()]
		public Nullable<System.Guid> EntityId
		{
			
			get;
			set;
		}
				[DataMember()]
		public System.Guid EntityTypeId
		{
			
			get;
			set;
		}
	}
}
