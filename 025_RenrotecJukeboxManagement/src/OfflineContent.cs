/*
 * Public result holding when offline content was last updated and the URIs to download its tracks
 * from.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.JukeboxManagement
{
    public class OfflineContent
    {
        public DateTime LastUpdated { get; set; }

        public List<Uri> DownloadUrls { get; set; }
    }
}
