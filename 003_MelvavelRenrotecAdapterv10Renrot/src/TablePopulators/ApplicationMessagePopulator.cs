/*
 * Copies every application message, with its code, text, locale, description, message type and
 * short form, into an ApplicationMessages table. The message type foreign key is why the class
 * depends on MessageTypePopulator.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MessageTypePopulator))]
    class ApplicationMessagePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "ApplicationMessages"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // ShortMessage is limited to 50 characters and defaults to an empty string, so it
                // is never null.
                return @"
CREATE TABLE [ApplicationMessages] (
  [ApplicationMessageId] uniqueidentifier NOT NULL
, [Code] ntext NOT NULL
, [Message] ntext NOT NULL
, [Locale] ntext NOT NULL
, [Description] ntext NOT NULL
, [MessageType_MessageTypeId] uniqueidentifier NOT NULL
, [ShortMessage] nvarchar(50) DEFAULT ('') NOT NULL
, CONSTRAINT [PK_ApplicationMessages] PRIMARY KEY ([ApplicationMessageId])
, CONSTRAINT [FK_ApplicationMessageMessageType] FOREIGN KEY ([MessageType_MessageTypeId]) REFERENCES [MessageTypes]([MessageTypeId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The source column MessageTypeId is aliased to MessageType_MessageTypeId, which
                // is the foreign key column name in the destination table.
                return @"
SELECT
	ApplicationMessageId,
	Code,
	Message,
	Locale,
	Description,
	MessageTypeId MessageType_MessageTypeId,
	ShortMessage
FROM applicationmessages";
            }
        }
    }
}
