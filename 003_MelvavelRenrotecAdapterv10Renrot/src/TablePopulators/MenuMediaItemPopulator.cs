/*
 * Defines the MenuMediaItems table, which attaches media items to menus with an optional display
 * order and a required presentation type. The table is declared with three foreign keys, and the
 * source query is empty.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    /// <summary>
    /// Depends on MenuPopulator, MediaItemPopulator and MediaItemPresentationTypePopulator because
    /// the foreign keys to their tables need those tables to exist first.
    /// </summary>
    [DependsOn(typeof(MenuPopulator))]
    [DependsOn(typeof(MediaItemPopulator))]
    [DependsOn(typeof(MediaItemPresentationTypePopulator))]
    internal class MenuMediaItemPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "MenuMediaItems"; }
        }

        /// <summary>
        /// DisplayOrder may be NULL, but MediaItemPresentationTypeId may not. Every row must
        /// therefore name an existing presentation type, along with an existing menu and media
        /// item.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [MenuMediaItems] (
  [MenuMediaItemId] uniqueidentifier NOT NULL
, [MenuId] uniqueidentifier NOT NULL
, [MediaItemId] uniqueidentifier NOT NULL
, [DisplayOrder] int NULL
, [MediaItemPresentationTypeId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_MenuMediaItems] PRIMARY KEY ([MenuMediaItemId])
, CONSTRAINT [FK_MenuMediaItems_MediaItemPresentationType] FOREIGN KEY ([MediaItemPresentationTypeId]) REFERENCES [MediaItemPresentationTypes]([MediaItemPresentationTypeId])
, CONSTRAINT [FK_MenuMediaItems_MediaItems] FOREIGN KEY ([MediaItemId]) REFERENCES [MediaItems]([MediaItemId])
, CONSTRAINT [FK_MenuMediaItems_Menus] FOREIGN KEY ([MenuId]) REFERENCES [Menus]([MenuId])
)";
            }
        }

        /// <summary>
        /// Empty query text, so there is no source selection for menu media items.
        /// </summary>
        protected override string SELECT_SQL {
            get { return @""; }
        }
    }
}
