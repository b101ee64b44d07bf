/*
 * Names a media display type by id, name and description; MediaItem and MenuItemMediaItem both
 * refer to it.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class MediaDisplayType
    {

        public MediaDisplayType()
        {
        }

        public Guid MediaDisplayTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

    }
}
