using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using LayoutMediaItem = Renrotec.DAL.DTO.MediaLibrary.LayoutMediaItem;

namespace Renrotec.Common.Utils
{
    /// <summary>
    /// Process-wide single instance, created lazily on first access. Each call reads the layout
    /// media items from the configuration database again; nothing is cached.
    /// </summary>
    public class LayoutMediaSettings
    {
        private static Lazy<LayoutMediaSettings> _instance = new Lazy<LayoutMediaSettings>();
        public static LayoutMediaSettings Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        public List<LayoutMediaItem> GetAllLayoutMediaItems()
        {
            return new LayoutMediaDal().GetAll()
                .OrderBy(m => m.DisplayOrder)
                .ToList()
                .Select(m => new LayoutMediaItem
                {
                    LayoutSiteMediaItemId = m.LayoutSiteMediaItemId,
                    SiteId = m.SiteId,
                    MediaItemId = m.MediaItemId,
                    DisplayOrder = m.DisplayOrder
                })
                .ToList();
        }
    }
}
