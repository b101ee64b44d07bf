/*
 * Builds the web ordering cache from an order entry configuration. InitializeCache picks
 * non-system adjustment reasons by type and the loyalty programs that have an adjustment reason.
 * It stores each group as compressed JSON encoded in Base64 and reads the flat menu JSON from the
 * file cache. On success the timestamp is set and the status becomes Ready. On any exception the
 * error is logged, ErrorsInitializingCache is set and the status is left unchanged.
 */
namespace Renrotec.CacheManagement.WebOrdering.CacheData
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using Common.Utilities;
    using DAL.Configuration;
    using DAL.DTO;
    using DAL.DTO.Configuration;

    /// <summary>
    /// Every public property holds a ready-to-send string and can be set only during
    /// initialization.
    /// </summary>
    internal class WebOrderingData : BaseCacheData
    {
        #region Public Properties

        public string Comps { get; private set; }
        public string Discounts { get; private set; }
        public string Gratuities { get; private set; }
        public string LoyaltyPrograms { get; private set; }
        public string TaxExemptAdjustment { get; private set; }
        public string Voids { get; private set; }
        public string WebOrderingMenu { get; private set; }

        #endregion
        #region Public Methods

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            // Runs before the try block, so an exception from base initialization is not caught or
            // logged here.
            base.InitializeCache(config);
            try
            {
                // Each GetAdjustments call scans all adjustment reasons again, once per adjustment
                // type.
                AdjustmentReason[] comps = GetAdjustments(config, AdjustmentType.Comp);
                AdjustmentReason[] voids = GetAdjustments(config, AdjustmentType.Void);
                // Keeps only the first non-system tax-exempt reason, in the order the dictionary
                // yields its values; others are ignored.
                AdjustmentReason tax = GetAdjustments(config, AdjustmentType.TaxExempt).FirstOrDefault();
                AdjustmentReason[] discounts = GetAdjustments(config, AdjustmentType.Discount);
                // Programs without an adjustment reason are left out of the loyalty list.
                Program[] loyaltyPrograms = config.Definitions.Programs.Values.Where(program => program.AdjustmentReason != null).ToArray();

                // Assignments run one by one, so if a later step throws, the properties set before
                // it hold new data and the rest keep their previous values.
                Comps = SerializeAndCompress(comps);
                Discounts = SerializeAndCompress(discounts);
                Gratuities = SerializeAndCompress(config.Definitions.Gratuities.Values);
                LoyaltyPrograms = SerializeAndCompress(loyaltyPrograms);
                // Stores an empty string rather than serializing null when no tax-exempt reason
                // exists.
                TaxExemptAdjustment = tax == null ? string.Empty : SerializeAndCompress(tax);
                Voids = SerializeAndCompress(voids);
                // Stores the menu exactly as read from the file cache, not compressed or
                // Base64-encoded like the other properties.
                WebOrderingMenu = FileCache.Read(FileCache.CacheType.JsonFlatMenuData);

                // Takes the current UTC time and converts it to local time.
                Timestamp = DateTime.UtcNow.ToLocalTime();
                status = CacheStatus.Ready;
            }
            catch (Exception e)
            {
                Log.Error(e);
                ErrorsInitializingCache = true;
            }
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Base64 encoding lets the compressed JSON bytes be held in a string property.
        /// </summary>
        private static string SerializeAndCompress<T>(T data)
        {
            return Convert.ToBase64String(ObjUtils.ConvertToJsonAndCompress(data));
        }

        /// <summary>
        /// Filters on both conditions, so system-generated reasons never appear in any web ordering
        /// list; with no match the result is an empty array.
        /// </summary>
        private static AdjustmentReason[] GetAdjustments(OrderEntryConfiguration config, AdjustmentType adjustmentType)
        {
            return (from adjustmentReason in config.Definitions.AdjustmentReasons.Values
                   where !adjustmentReason.IsSystemGenerated && 
                            adjustmentReason.AdjustmentType == adjustmentType
                   select adjustmentReason).ToArray();
        }

        #endregion
    }
}
