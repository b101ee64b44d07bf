using System;
using System.IO;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Locates media library files. A media item is stored in the library root under its id,
    /// with its media type name as the file extension.
    /// </summary>
    public class MediaIOUtils
    {
        /// <summary>
        /// Returns the full path of a media item's file; an empty root or id gives an empty path.
        /// </summary>
        public string MediaFilePath(string rootDirectory, Guid mediaItemId, string mediaTypeName, bool appendExtension, bool lowerCaseExtension)
        {
            if (string.IsNullOrEmpty(rootDirectory) || mediaItemId == Guid.Empty)
                return string.Empty;

            string fileName = mediaItemId.ToString();
            if (appendExtension && !string.IsNullOrEmpty(mediaTypeName))
                fileName += "." + (lowerCaseExtension ? mediaTypeName.ToLowerInvariant() : mediaTypeName);

            return Path.Combine(rootDirectory, fileName);
        }
    }
}
