/*
 * Copies every application configuration row into an ApplicationConfigurations table. Each row
 * holds the version, payment limits, password rules, card-number patterns, tax rate, gift card
 * limits and UI and timeout flags for one application type. The DependsOn on
 * ApplicationTypePopulator matches the single foreign key.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ApplicationTypePopulator))]
    class ApplicationConfigurationPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "ApplicationConfigurations"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // The column types set the ranges. DefaultTaxRate keeps four decimals (0.0825
                // survives as is), gift card limits are numeric(18,0) and hold whole amounts only,
                // and the pre-auth and minimum payment amounts are float.
                // PlaceOrderReminderTimeout defaults to 60 when an insert omits it.
                return @"
CREATE TABLE [ApplicationConfigurations] (
  [ApplicationConfigurationId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NULL
, [ApplicationTypeId] uniqueidentifier NOT NULL
, [Version] ntext NOT NULL
, [PreAuthAmount] float NOT NULL
, [MinPaymentAmount] float NOT NULL
, [PasswordMinLength] int NOT NULL
, [PasswordMaxLength] int NOT NULL
, [PasswordMayContainSymbols] bit NOT NULL
, [PasswordMayContainSpaces] bit NOT NULL
, [PasswordMustContainCapitalLetter] bit NOT NULL
, [PasswordMustBeginWithLetter] bit NOT NULL
, [PasswordMustContainNumber] bit NOT NULL
, [StaffCardRegex] nvarchar(1000) NULL
, [CustomerCardRegex] nvarchar(1000) NULL
, [DefaultTaxRate] numeric(18,4) NOT NULL
, [GiftCardRegex] nvarchar(1000) NULL
, [GiftCardMaxReloadAmount] numeric(18,0) NULL
, [GiftCardMaxBalance] numeric(18,0) NULL
, [EnableOrderScreenQuantity] bit NOT NULL
, [PlaceOrderReminderTimeout] int DEFAULT ((60)) NOT NULL
, [IsGuestUIEnabled] bit NULL
, [WebServiceTimeout] int NOT NULL
, [IsTeamServiceEnabled] bit NOT NULL
, CONSTRAINT [PK_ApplicationConfigurations] PRIMARY KEY ([ApplicationConfigurationId])
, CONSTRAINT [FK_ApplicationConfigurationApplicationType] FOREIGN KEY ([ApplicationTypeId]) REFERENCES [ApplicationTypes]([ApplicationTypeId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The query selects the same 25 columns in the same order as CREATE_SQL and takes
                // every row, with no site or account filter.
                return @"
SELECT ApplicationConfigurationId
	,NAME
	,Description
	,ApplicationTypeId
	,Version
	,PreAuthAmount
	,MinPaymentAmount
	,PasswordMinLength
	,PasswordMaxLength
	,PasswordMayContainSymbols
	,PasswordMayContainSpaces
	,PasswordMustContainCapitalLetter
	,PasswordMustBeginWithLetter
	,PasswordMustContainNumber
	,StaffCardRegex
	,CustomerCardRegex
	,DefaultTaxRate
	,GiftCardRegex
	,GiftCardMaxReloadAmount
	,GiftCardMaxBalance
	,EnableOrderScreenQuantity
	,PlaceOrderReminderTimeout
	,IsGuestUIEnabled
	,WebServiceTimeout
	,IsTeamServiceEnabled
FROM ApplicationConfigurations";
            }
        }
    }
}
