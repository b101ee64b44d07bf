using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.Common.Utils
{
    /// <summary>
    /// Process-wide single instance, created lazily on first access. Each call reads the taxes
    /// from the configuration database again; nothing is cached.
    /// </summary>
    public class TaxSettings
    {
        private static Lazy<TaxSettings> _instance = new Lazy<TaxSettings>();
        public static TaxSettings Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        public List<Tax> GetAllTaxes()
        {
            return new TaxDal().GetAll().OrderBy(t => t.DisplayOrder).ToList();
        }
    }
}
