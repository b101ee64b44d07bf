/*
 * Supplies the SQL for the MessageTypes table: a two-column CREATE for the destination and an
 * unfiltered SELECT of every message type.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class MessageTypePopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "MessageTypes"; } }
        protected override String CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [MessageTypes] (
  [MessageTypeId] uniqueidentifier NOT NULL
, [Type] ntext NOT NULL
, CONSTRAINT [PK_MessageTypes] PRIMARY KEY ([MessageTypeId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Casts the ntext Type column to NVARCHAR(250) under the same name, so the result
                // column is nvarchar even though the destination column is ntext.
                return @"
SELECT MessageTypeId
	,Cast(Type AS NVARCHAR(250)) AS Type
FROM MessageTypes";
            }
        }
    }
}
