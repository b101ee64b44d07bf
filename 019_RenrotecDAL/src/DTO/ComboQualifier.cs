/*
 * Extends the shared configuration Qualifier with a combo id, a priority, an optional flag and a
 * menu item id list, which the constructor starts empty.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.DAL.DTO
{
    [Serializable]
    public class ComboQualifier : Renrotec.DAL.DTO.Configuration.Qualifier
    {
        public ComboQualifier()
        {
            MenuItemIds = new List<Guid>();
        }

        public Guid ComboId { get; set; }
        public List<Guid> MenuItemIds { get; set; }
        public int Priority { get; set;}
        public bool? IsForQualificationOnly { get; set; }
    }
}
