/*
 * Lists the unavailable menu items, components and serving options as of TimeStamp, with each list
 * starting empty. ConvertGuidList turns a plain Guid list into UnavailableItem wrappers for
 * filling these lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.UnavailableItems
{
    [DataContract, Serializable]
    public class UnavailableItems
    {
        [DataMember]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        public List<UnavailableItem> UnavailableMenuItems { get; set; }

        [DataMember]
        public List<UnavailableItem> UnavailableComponents { get; set; }

        [DataMember]
        public List<UnavailableItem> UnavailableServingOptions { get; set; }

        [DataMember]
        public bool HideUnavailableInUI { get; set; }

        public UnavailableItems()
        {
            UnavailableMenuItems = new List<UnavailableItem>();
            UnavailableComponents = new List<UnavailableItem>();
            UnavailableServingOptions = new List<UnavailableItem>();
        }

        /// <summary>
        /// Always returns a new list, which is empty for null or empty input. Order and duplicates
        /// are kept: for example, [a, a, b] gives three items.
        /// </summary>
        public static List<UnavailableItem> ConvertGuidList(List<Guid> ids)
        {
            List<UnavailableItem> items = new List<UnavailableItem>();
            if (ids != null && ids.Count > 0)
            {
                foreach (Guid id in ids)
                {
                    items.Add(new UnavailableItem { Id = id });
                }
            }

            return items;
        }
    }
}
