using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common.Utils;
using Renrotec.DAL.Configuration;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// This class is used for caching the printer settings
    /// </summary>
    class PrinterSettings : BaseCacheData, ICacheData
    {
        // Member Variables
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        public string mediaLibraryRootDirectory = string.Empty;

        /// <summary>
        /// Return media library root directory.
        /// </summary>
        public string MediaLibraryRootDirectory
        {
            // The value is looked up lazily and kept once non-empty, so a missing setting is
            // looked up again on every read.
            get
            {
                if (string.IsNullOrEmpty(mediaLibraryRootDirectory))
                {
                    mediaLibraryRootDirectory = SystemSettings.Instance?.GetSettingValue(string.Empty, "MediaLibraryRootDirectory");
                }
                // The setting lookup can yield null when no instance exists; callers always get a
                // non-null string.
                return mediaLibraryRootDirectory ?? string.Empty;
            }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);

            try
            { 
                // Clearing both fields before reading the properties forces the lookups to run
                // again, so a reload picks up changed settings.
                mediaLibraryRootDirectory = string.Empty;
                receiptLogoPath = string.Empty;

                Log.DebugFormat("Set MediaLibraryRootDirectory: {0}", MediaLibraryRootDirectory);
                Log.DebugFormat("Set ReceiptLogoPath: {0}", ReceiptLogoPath);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                ErrorsInitializingCache = true;
            }
        }

        public string receiptLogoPath = string.Empty;
        private static readonly string BLANK_PNG = Path.Combine("Templates", "blank.png");

        /// <summary>
        /// Returns the receipt logo path, or a blank image when no logo is found
        /// </summary>
        public string ReceiptLogoPath
        {
            get
            {
                // An empty value means not yet resolved; GetReceiptLogo never returns empty, so it
                // runs at most once per reset.
                if (string.IsNullOrEmpty(receiptLogoPath))
                    receiptLogoPath = GetReceiptLogo();

                return receiptLogoPath;
            }
        }

        /// <summary>
        /// This method returns the fully qualified path to a receipt logo that is specified in system settings
        /// </summary>
        private string GetReceiptLogo()
        {
            Log.Debug("GetReceiptLogo called.");
            // Get direct reference for receipt logo path
            string logoPath = SystemSettings.Instance.GetSettingValue("Receipt", "LogoPath");

            // Search for logo in media library
            string imageId = SystemSettings.Instance.GetSettingValue("Printers", "ReceiptLogo");
            Log.DebugFormat("ReceiptLogo: {0}", imageId);

            if (!string.IsNullOrEmpty(imageId))
            {
                Guid mediaId = Guid.Empty;
                // An unparsable id or the all-zero Guid skips the media library search.
                if (Guid.TryParse(imageId, out mediaId) && mediaId != Guid.Empty)
                {
                    string mediaPath = MediaFilePath(mediaId);
                    Log.DebugFormat("MediaFilePath: {0}", mediaPath);

                    var findResult = File.Exists(mediaPath);

                    if (findResult)
                        logoPath = mediaPath;
                    Log.DebugFormat("Exists: {0}", findResult);
                }
            }

            // Log the logoPath
            Log.DebugFormat("ReceiptLogoPath: {0}", logoPath);

            // Make sure the file exists, otherwise set the logo to the default logo.
            if (!File.Exists(logoPath))
            {       
                logoPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), BLANK_PNG);
            }
            return logoPath;
        }

        private string MediaFilePath(Guid mediaItemId)
        {

            // An unknown media item yields an empty path, which File.Exists rejects, so the caller
            // keeps its fallback.
            if (_cacheManager.CALSAVOJson.CacheData.MediaItems.GetItemByMediaItemId(mediaItemId) == null)
                return string.Empty;


            var item = _cacheManager.CALSAVOJson.CacheData.MediaItems.GetItemByMediaItemId2(mediaItemId);

            return new MediaIOUtils().MediaFilePath(MediaLibraryRootDirectory, mediaItemId, item?.MediaType?.Name, true, true);
        }
    }
}
