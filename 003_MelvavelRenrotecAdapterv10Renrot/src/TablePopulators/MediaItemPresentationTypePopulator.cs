/*
 * Defines the MediaItemPresentationTypes table and the query that copies every presentation type.
 * Each type carries an optional MediaDisplayTypeId, and MediaDisplayTypePopulator is named as a
 * dependency.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MediaDisplayTypePopulator))]
    internal class MediaItemPresentationTypePopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "MediaItemPresentationTypes"; } }

        /// <summary>
        /// MediaDisplayTypeId, AccountId and ApplicationId are nullable and no foreign key is
        /// declared, so a row needs no matching MediaDisplayTypes row.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [MediaItemPresentationTypes] (
  [MediaItemPresentationTypeId] uniqueidentifier NOT NULL
, [Name] nvarchar(250) NOT NULL
, [ExternalCode] nvarchar(250) NULL
, [AccountId] uniqueidentifier NULL
, [ApplicationId] uniqueidentifier NULL
, [Assignments] smallint NULL
, [MediaDisplayTypeId] uniqueidentifier NULL
, CONSTRAINT [PK_MediaItemPresentationTypes] PRIMARY KEY ([MediaItemPresentationTypeId])
)";
            }
        }

        /// <summary>
        /// The query is unfiltered: rows for every account are read, and AccountId is kept as an
        /// ordinary column.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    MediaItemPresentationTypeId,
    Name,
    ExternalCode,
    AccountId,
    ApplicationId,
    Assignments,
    MediaDisplayTypeId
FROM MediaItemPresentationTypes";
            }
        }
    }
}
