/*
 * Serializable data contracts that attach media to menus, menu items, categories and components.
 * CollapsedMediaItem is a media id with a display type string. Five wrapper classes each hold a
 * list of CollapsedMediaItem and implement ICompositeEntity<CollapsedMediaItem> by replacing that
 * list in SetList. MediaShowMediaItems groups MediaShowMediaItem entries, each of which places a
 * media item with a display order and a number of display seconds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
   [DataContract]
    [Serializable]
    public class CollapsedMediaItem
    {
        [DataMember]
        public Guid MediaItemId { get; set; }

        [DataMember]
        public string MediaDisplayType { get; set; }
    }

    /// <summary>
    /// Data members default to their property names, so each wrapper's list property name sets the
    /// element name it is written under. The wrappers can hold the same content type and still
    /// differ on the wire.
    /// </summary>
    [DataContract]
    [Serializable]
    public class MenuMediaItems : ICompositeEntity<CollapsedMediaItem>
    {
        public MenuMediaItems()
        {
            MenuMediaItem = new List<CollapsedMediaItem>();
        }

        /// <summary>
        /// Keeps the caller's list reference. Changes made to that list afterwards are visible
        /// here.
        /// </summary>
        public void SetList(List<CollapsedMediaItem> list)
        {
            MenuMediaItem = list;
        }

        [DataMember]
        public List<CollapsedMediaItem> MenuMediaItem { get; set; }
    }

    [DataContract]
    [Serializable]
    public class MenuItemMediaItems : ICompositeEntity<CollapsedMediaItem>
    {
        public MenuItemMediaItems()
        {
            MenuItemMediaItem = new List<CollapsedMediaItem>();
        }

        public void SetList(List<CollapsedMediaItem> list)
        {
            MenuItemMediaItem = list;
        }

        [DataMember]
        public List<CollapsedMediaItem> MenuItemMediaItem { get; set; }
    }

    [DataContract]
    [Serializable]
    public class MenuItemCategoryMediaItems : ICompositeEntity<CollapsedMediaItem>
    {
        public MenuItemCategoryMediaItems()
        {
            MenuItemCategoryMediaItem = new List<CollapsedMediaItem>();
        }

        public void SetList(List<CollapsedMediaItem> list)
        {
            MenuItemCategoryMediaItem = list;
        }

        [DataMember]
        public List<CollapsedMediaItem> MenuItemCategoryMediaItem { get; set; }
    }

    [DataContract]
    [Serializable]
    public class ComponentMediaItems : ICompositeEntity<CollapsedMediaItem>
    {
        public ComponentMediaItems()
        {
            ComponentMediaItem = new List<CollapsedMediaItem>();
        }

        public void SetList(List<CollapsedMediaItem> list)
        {
            ComponentMediaItem = list;
        }

        [DataMember]
        public List<CollapsedMediaItem> ComponentMediaItem { get; set; }
    }

    /// <summary>
    /// Its list is written under the member name ComponentMediaItem, the same name
    /// ComponentMediaItems uses. The two are told apart only by their enclosing contract.
    /// </summary>
    [DataContract]
    [Serializable]
    public class ComponentCategoryMediaItems : ICompositeEntity<CollapsedMediaItem>
    {
        public ComponentCategoryMediaItems()
        {
            ComponentMediaItem = new List<CollapsedMediaItem>();
        }

        public void SetList(List<CollapsedMediaItem> list)
        {
            ComponentMediaItem = list;
        }

        [DataMember]
        public List<CollapsedMediaItem> ComponentMediaItem { get; set; }
    }

    /// <summary>
    /// Has no SetList and does not implement ICompositeEntity, so it is filled through its list
    /// property directly.
    /// </summary>
    [DataContract]
    [Serializable]
    public class MediaShowMediaItems
    {
        public MediaShowMediaItems()
        {
            MediaShowMediaItem = new List<MediaShowMediaItem>();
        }

        [DataMember]
        public List<MediaShowMediaItem> MediaShowMediaItem { get; set; }
    }

    [DataContract]
    [Serializable]
    public class MediaShowMediaItem
    {
        [DataMember]
        public Guid MediaShowItemId { get; set; }
        [DataMember]
        public Guid MediaItemId { get; set; }
        [DataMember]
        public int DisplayOrder { get; set; }
        [DataMember]
        public int DisplaySeconds { get; set; }
        [DataMember]
        public Guid AccountId { get; set; }
    }
}
