using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Sites;
using System;
using Site = Renrotec.DAL.DTO.Sites.Site;
using System.Linq;
using System.ServiceModel;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// Information about the restaurant related to the receipt.
    /// </summary>
    [Serializable]
    public class RestaurantInfo
    {
        /// <summary>
        /// Gets or sets the name of restaurant chain.
        /// </summary>
        public String RestaurantName { get; set; }

        /// <summary>
        /// Gets or sets the name of restaurant.
        /// </summary>
        public String BranchName { get; set; }

        /// <summary>
        /// Gets or sets the branch phone.
        /// </summary>
        /// <value>
        /// The branch phone.
        /// </value>
        public String BranchPhone { get; set; }

        /// <summary>
        /// Gets or sets the location of restaurant.
        /// </summary>
        public Address LocationAddress { get; set; }

        /// <summary>
        /// Gets or sets the merchant number.
        /// </summary>
        /// <value>
        /// The merchant number.
        /// </value>
        public String MerchantNumber { get; set; }

        /// <summary>
        /// The path to the logo file.
        /// </summary>
        public String LogoPath { get; set; }

        /// <summary>
        /// Gets or sets the start of business for the site.
        /// </summary>
        public DateTime StartOfBusinessTime { get; set; }

        /// <summary>
        /// Gets or sets the start of the business week
        /// </summary>
        public DayOfWeek StartOfBusinessWeek { get; set; }

        /// <summary>
        /// Load information from the settings.
        /// </summary>
        /// <returns></returns>
        public static RestaurantInfo LoadFromSettings()
        {
            // Uses the configured server site; an unknown site id surfaces as the fault thrown by
            // the Guid overload.
            var retVal = LoadFromSettings(ApplicationSettings.ServerSite);
            return retVal;
        }

        /// <summary>
        /// Load information from the settings for the site.
        /// </summary>
        /// <param name="siteId">The site id.</param>
        /// <returns></returns>
        /// <exception cref="System.ServiceModel.FaultException">Thrown when there is no site for the given site id.</exception>
        /// <exception cref="FaultException{T}">Specific error information about the failure.</exception>
        public static RestaurantInfo LoadFromSettings(Guid siteId)
        {
            Site site = null;
            var siteDal = new SiteDal();
            // A missing site is reported as a fault so callers across the service boundary get a
            // typed error, not a null result.
            var siteDao = siteDal.SelectRecordById(siteId);
            if (siteDao != null)
            {

                site = new Site();
                // AutoMapper needs a map from the DAL record to Site registered before this runs.
                AutoMapper.Mapper.Map(siteDao, site);
            }
            else
            {
                throw new FaultException<RenrotecInvalidSiteException>(
                           new RenrotecInvalidSiteException(CommonResource.sites_invalid_site),
                                   CommonResource.faultreason_InvalidSite);
            }

            return LoadFromSettings(site);
        }


        /// <summary>
        /// Load information from the settings.
        /// </summary>
        /// <param name="site"> The site </param>
        public static RestaurantInfo LoadFromSettings(Site site)
        {
            // The site must not be null; every field below is read from it directly.
            var startOfBusinessWeek = site.FirstDayOfBusinessWeek;
            var startOfBusinessTime = site.StartOfBusinessTime;
            var restaurantName = site.Name;
            var branchPhone = site.PhoneNumber;

            RestaurantInfo retVal = new RestaurantInfo()
            {
                StartOfBusinessWeek = startOfBusinessWeek,
                StartOfBusinessTime = startOfBusinessTime,
                RestaurantName = restaurantName,
                BranchPhone = branchPhone
            };

            // The location Address
            var addr = new Address();
            addr.Address1 = site.Address1;
            addr.Address2 = site.Address2;
            addr.City = site.City;
            addr.State = site.State;
            addr.Zip = site.Zip;
            retVal.LocationAddress = addr;

            // set the logo
            retVal.LogoPath = Renrotec.CacheManagement.CacheManager.Instance.ReceiptLogoPath;

            return retVal;
        }

    }
}
