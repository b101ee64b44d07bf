/*
 * Key, name, description and an integer FunctionCode, with no behaviour attached.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    public class Function
    {
		public System.Guid FunctionId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public int FunctionCode { get; set; }
	}
}
