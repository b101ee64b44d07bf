/*
 * Plain record for a sales category, with a name, an optional external code and a tip-share
 * exclusion flag.
 */
using System; 

namespace Renrotec.DAL.DTO.MenuItems
{ 
    public class SalesCategory
    { 
        public Guid SalesCategoryId { get; set; } 
        public string Name { get; set; } 
        public int? ExternalCode { get; set; } 
        public bool TipShareCalcExcluded { get; set; } 
    } 
}
