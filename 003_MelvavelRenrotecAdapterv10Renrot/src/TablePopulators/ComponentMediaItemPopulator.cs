/*
 * Copies the media items attached to an account's components, with display order and presentation
 * type, into ComponentMediaItems.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ComponentPopulator))]
    [DependsOn(typeof(MediaItemPresentationTypePopulator))]
    [DependsOn(typeof(MediaItemPopulator))]
    internal class ComponentMediaItemPopulator : TablePopulator
    {
        protected override string DestinationTableName => "ComponentMediaItems";

        /// <summary>
        /// Foreign keys point at MediaItemPresentationTypes and MediaItems; ComponentId, though NOT
        /// NULL, is not declared as a foreign key to Components.
        /// </summary>
        protected override string CREATE_SQL => @"
CREATE TABLE [ComponentMediaItems] (
  [ComponentMediaItemId] uniqueidentifier NOT NULL
, [ComponentId] uniqueidentifier NOT NULL
, [MediaItemId] uniqueidentifier NOT NULL
, [DisplayOrder] int NOT NULL
, [MediaItemPresentationTypeId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_ComponentMediaItems] PRIMARY KEY ([ComponentMediaItemId])
, CONSTRAINT [FK_ComponentMediaItems_MediaItemPresentationTypes] FOREIGN KEY ([MediaItemPresentationTypeId]) REFERENCES [MediaItemPresentationTypes]([MediaItemPresentationTypeId])
, CONSTRAINT [FK_ComponentMediaItems_MediaItems] FOREIGN KEY ([MediaItemId]) REFERENCES [MediaItems]([MediaItemId])

)";

        protected override string SELECT_SQL => @"
SELECT cmi.ComponentMediaItemId,
		cmi.ComponentId,
		cmi.MediaItemId,
		cmi.DisplayOrder,
		cmi.MediaItemPresentationTypeId
FROM ComponentMediaItems cmi
	INNER JOIN Components c
		ON cmi.ComponentId = c.ComponentId
WHERE c.AccountId = @accountId";
    }
}
