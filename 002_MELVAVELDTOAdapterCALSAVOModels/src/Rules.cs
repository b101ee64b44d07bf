/*
 * Holds a named rule with integer limits and a flag as a data-contract record; no member enforces
 * any relation between the numbers.
 */
using System;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute()]
	public class Rules
	{
		[System.Runtime.Serialization.DataMemberAttribute()]
		public Guid RuleId
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Name
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Description
		{ get; set; }
		/// <summary>
		/// Unset ints stay 0, and nothing checks that MinRequired is at most MaxAllowed or that any
		/// value is non-negative.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int MinRequired
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int MaxAllowed
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int MaxUnique
		{ get; set; }
		/// <summary>
		/// FreeUpto and FreeAfter are separate values with no check between them.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int FreeUpto
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int FreeAfter
		{ get; set; }
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool DefaultComponentsAreFree
		{ get; set; }
	}
}
