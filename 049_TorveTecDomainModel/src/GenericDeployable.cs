using System;
using System.Reflection;
using TorveTec.Infrastructure.Utilities;
using log4net;

namespace TorveTec.Domain.Model
{
    /// <summary>
    /// Logger and deployLock are static, so every derived type shares the same instances.
    /// </summary>
    public abstract class GenericDeployable  
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        protected static object deployLock;

        #region Implemented ...
        public Guid SiteId { get; set; }
        #endregion

        #region Not Implemented... 
        /// <summary>
        /// Required by derived types to override this method for custom deploy behaviours.
        /// </summary>
        public virtual void SetRenrotecCALSAVOPath(string path)
        {
            // Calling this without an override always throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
