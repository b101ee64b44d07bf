/*
 * Copies the adjustment reasons that apply to one site into an AdjustmentReasons table. Rows come
 * from the fnGetSiteAdjustmentReasons table-valued function for @siteId rather than from a table.
 * The same function also limits AdjustmentReasonLocalizationsPopulator, so the reasons and their
 * translations cover the same set.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// AdjustmentTypePopulator builds AdjustmentTypes, which the AdjustmentTypeID foreign key
    /// references.
    /// </summary>
    [DependsOn(typeof(AdjustmentTypePopulator))]
    class AdjustmentReasonPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "AdjustmentReasons"; }
        }

        protected override string CREATE_SQL
        {
            get 
            {
                // The table has 25 columns, and SELECT_SQL lists the same 25 in the same order.
                // The DEFAULT clauses take effect only for an insert that leaves a column out.
                // DefaultAmount and both thresholds are numeric(18,2), so a value such as 12.345
                // is stored with two decimal places.
                return @"
CREATE TABLE [AdjustmentReasons] (
  [AdjustmentReasonID] uniqueidentifier NOT NULL
, [Description] ntext NOT NULL
, [AdjustmentTypeID] uniqueidentifier NOT NULL
, [DefaultAmount] numeric(18,2) NULL
, [IsPercentage] bit NOT NULL
, [ItemApplicable] bit DEFAULT ((0)) NOT NULL
, [CheckApplicable] bit DEFAULT ((0)) NOT NULL
, [AllowUserDefinableAmount] bit DEFAULT ((0)) NOT NULL
, [IsTaxable] bit DEFAULT ((0)) NOT NULL
, [IncludeItemsInGrossSales] bit NULL
, [IsSystemGenerated] bit NOT NULL
, [IsProgramAdjustment] bit NOT NULL
, [Barcode] nvarchar(50) NULL
, [StartDateTime] datetime NULL
, [EndDateTime] datetime NULL
, [AllowDiscountUsedMultipleTimes] bit DEFAULT ((0)) NOT NULL
, [ExternalCode] [int] NOT NULL
, [Memo] int DEFAULT ((0)) NOT NULL
, [Alert] bit DEFAULT ((0)) NOT NULL
, [DollarThreshold] numeric(18,2) NULL
, [PercentageThreshold] numeric(18,2) NULL
, [ExternalCode2] nvarchar(255) NULL
, [IsExclusive] [bit] NOT NULL
, [MinSpend] [decimal](18, 2) NULL
, [AlwaysApplyToAllEligibleItems] bit DEFAULT ((0)) NOT NULL
, CONSTRAINT [PK_AdjustmentReasons] PRIMARY KEY ([AdjustmentReasonID])
, CONSTRAINT [FK_AdjustmentReasons_AdjustmentTypes] FOREIGN KEY ([AdjustmentTypeID]) REFERENCES [AdjustmentTypes]([AdjustmentTypeID])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // With no account filter, the reasons returned depend only on what the function
                // yields for @siteId. Each returned AdjustmentTypeID has to exist in the copied
                // AdjustmentTypes table to satisfy the foreign key.
                return @"
SELECT
	AdjustmentReasonID,
	Description,
	AdjustmentTypeID,
	DefaultAmount,
	IsPercentage,
	ItemApplicable,
	CheckApplicable,
	AllowUserDefinableAmount,
	IsTaxable,
	IncludeItemsInGrossSales,
	IsSystemGenerated,
    IsProgramAdjustment,
	Barcode,
    StartDateTime,
    EndDateTime,
    AllowDiscountUsedMultipleTimes,
    ExternalCode,
    Memo,
    Alert,
    DollarThreshold,
    PercentageThreshold,
    ExternalCode2,
    IsExclusive,
    MinSpend,
    AlwaysApplyToAllEligibleItems
FROM fnGetSiteAdjustmentReasons(@siteId)";
            }
        }
    }
}
