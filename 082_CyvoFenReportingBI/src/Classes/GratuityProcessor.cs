/*
 * Accumulates check gratuities and totals their amounts, plus the tax and forgiven amounts of
 * their nested tax lines.
 */
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.Interfaces;

namespace CyvoFen.Reporting.BI.Classes
{
	public class GratuityProcessor : IGratuityProcessor
	{
		private readonly List<CheckGratuity> _checkGratuities;

		public GratuityProcessor()
		{
			_checkGratuities = new List<CheckGratuity>();
		}

		public void AddGratuities(List<CheckGratuity> checkGratuities)
		{
			// A null list is ignored. No duplicate check is made, so passing the same gratuity
			// twice counts it twice.
			if (checkGratuities == null)
			{
				return;
			}

			foreach (var checkGratuity in checkGratuities)
			{
				_checkGratuities.Add(checkGratuity);
			}
		}

		public decimal Gratuities
		{
			get { return _checkGratuities.Sum(o => o.GratuityAmount); }
		}

		public decimal SalesTax
		{
			// Sums across both levels; for example, a tax of 0.50 on one gratuity and taxes of
			// 0.25 and 0.30 on another give 1.05.
			get { return _checkGratuities.Sum(checkGratuity => checkGratuity.CheckGratuityTaxes.Sum(checkGratuityTax => checkGratuityTax.Tax)); }
		}

		public decimal TaxExempt
		{
			get { return _checkGratuities.Sum(checkGratuity => checkGratuity.CheckGratuityTaxes.Sum(checkGratuityTax => checkGratuityTax.Forgiven)); }
		}
	}
}
