/*
 * Read access to layout site media items, all at once or one by id.
 */
using System;
using System.Linq;

namespace Renrotec.DAL
{

  public interface ILayoutMediaDal
  {
    IQueryable<LayoutSiteMediaItem> GetAll();
    LayoutSiteMediaItem GetLayoutMediaById(System.Guid layoutSiteMediaItemId);
  }
}
