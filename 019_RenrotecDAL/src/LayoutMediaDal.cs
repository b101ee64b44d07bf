using System;
using System.Linq;
using Renrotec.Common;

namespace Renrotec.DAL
{
    using Renrotec.DAL;

    /// <summary>Represents the layout media data access class.</summary>
    /// <seealso cref="ILayoutMediaDal" />
    public class LayoutMediaDal : ILayoutMediaDal
    {

        #region private member variables

        /// <summary>
        /// A reference to the configuration unit of work.
        /// </summary>
        private readonly IConfigurationUnitOfWork _context;

        #endregion

        #region Constructor
        /// <summary>
        /// The parameterless constructor resolves the configuration unit of work from the Unity
        /// container, so that registration must exist before this constructor is used.
        /// </summary>
        public LayoutMediaDal() : this(UnityConfiguration.Resolve<IConfigurationUnitOfWork>())
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutMediaDal" /> class.
        /// </summary>
        /// <param name="unitOfWork">The unit of work.</param>
        public LayoutMediaDal(IConfigurationUnitOfWork unitOfWork)
        {
            _context = unitOfWork;
        }
        /// <summary>
        /// Gets all.
        /// </summary>
        /// <returns></returns>
        public IQueryable<LayoutSiteMediaItem> GetAll()
        {
            // Stays queryable, so callers can keep composing filters before the query executes.
            return _context.GetAll<LayoutSiteMediaItem>().AsQueryable();
        }

        /// <summary>
        /// Gets the layout media item by identifier.
        /// </summary>
        /// <param name="layoutSiteMediaItemId"></param>
        /// <returns></returns>
        public LayoutSiteMediaItem GetLayoutMediaById(Guid layoutSiteMediaItemId)
        {
            // Returns null when no media item has this id.
            return GetAll().FirstOrDefault(t => t.LayoutSiteMediaItemId == layoutSiteMediaItemId);
        }
        #endregion
    }
}
