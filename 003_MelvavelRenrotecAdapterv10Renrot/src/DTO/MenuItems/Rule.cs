/*
 * Holds a named rule's counts: minimum required, maximum allowed, maximum unique, free up to, an
 * optional free-after value, and whether default components are free.
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class Rule
    {

        public Rule()
        {
        }

        public Guid RuleId { get; set; }  //Rule_Id
        public string Name { get; set; }
        public string Description { get; set; }
        public int MinRequired { get; set; }
        public int MaxAllowed { get; set; }
        public int MaxUnique { get; set; }
        public int FreeUpTo { get; set; }
        public int? FreeAfter { get; set; }
        public bool DefaultComponentsAreFree { get; set; }
    }
}
