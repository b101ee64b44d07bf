/*
 * Holds a named tax rate as a double with a cycle start and end, and lists the tax categories that
 * use it; the constructor starts that list empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Pricing
{
    public class TaxRate
    {
        public TaxRate()
        {
            TaxCategories = new List<TaxCategory>();
        }
        public Guid TaxRateId { get; set; }  //TaxRate_Id
        public string Name { get; set; }
        public double CycleStart { get; set; }
        /// <summary>
        /// CycleEnd is a string while CycleStart is a double, so the two ends are stored in
        /// different forms.
        /// </summary>
        public string CycleEnd { get; set; }
        public double Rate { get; set; }
        public virtual ICollection<TaxCategory> TaxCategories { get; set; }
    }
}
