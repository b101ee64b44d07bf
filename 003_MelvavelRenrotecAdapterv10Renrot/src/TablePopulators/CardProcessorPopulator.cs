/*
 * Copies the card processor setups for one site into a CardProcessors table. Each row gives the
 * processor, the supported card types, a registration requirement, a BIN range pattern and a
 * parameters string.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class CardProcessorPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "CardProcessors"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // SiteId is stored but has no foreign key, which matches the absence of a
                // DependsOn attribute. RegistrationRequirementType defaults to 0 when an insert
                // omits it.
                return @"
                CREATE TABLE [CardProcessors](
                  [CardProcessorId] uniqueidentifier NOT NULL
                , [SiteId] uniqueidentifier NOT NULL
                , [SupportedCardTypes] int NOT NULL
                , [RegistrationRequirementType] int DEFAULT ((0)) NOT NULL
                , [Processor] int NOT NULL
                , [BINRangeRegEx] ntext NULL
                , [Parameters] nvarchar(2000) NULL
                , CONSTRAINT [PK_CardProcessor] PRIMARY KEY ([CardProcessorId])
                )";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Only the rows for @siteId are copied, with the columns in table order.
                return @"
                        SELECT 
                            CardProcessorId,
                            SiteId,
                            SupportedCardTypes,
                            RegistrationRequirementType,
                            Processor,
                            BINRangeRegEx,
                            Parameters
                        FROM CardProcessors
                        WHERE SiteId = @siteId";
            }
        }
    }
}
