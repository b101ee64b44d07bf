/*
 * Treats two tax entries as equal when their forgiven, owed, tax and rate values all match.
 */
using System.Collections.Generic;
using Renrotec.DAL.DTO.Taxes;

namespace Renrotec.TaxEngine.Management
{
    internal class TaxesComparer : IEqualityComparer<TaxBase>
    {
        public bool Equals(TaxBase x, TaxBase y)
        {
            // Casting to object makes this a reference null test that ignores any == overload on
            // TaxBase.
            if ((object)x == null && (object)y == null)
            {
                return true;
            }
            if (x == null && y != null || x != null && y == null)
            {
                return false;
            }
            return x.Forgiven == y.Forgiven && x.Owed == y.Owed && x.Tax == y.Tax && x.TaxRate == y.TaxRate;
        }

        public int GetHashCode(TaxBase obj)
        {
            return obj.TaxId.GetHashCode();
        }
    }
}
