/*
 * A keyed function record with a name, description, integer code and a collection of permissions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration
{
	/// <summary>
	/// Represents an Function entity.
	/// </summary>
	public class Function
	{
		public Function()
		{
			// Starting with an empty list lets callers add permissions without a null check.
			Permissions = new List<Permission>();

		}
		
		[Key]
		public Guid FunctionId {get; set;}
		
		public string Name {get; set;}
		
		public string Description {get; set;}
		
		public int FunctionCode {get; set;}
		
		public virtual ICollection<Permission> Permissions { get; set; }
		

	}
} 
