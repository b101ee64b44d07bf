/*
 * Copies the area rows linked to one site, with their mode, kitchen display, payment-signature,
 * tipping and membership-print settings, into a local Areas table. The table references Modes and
 * KitchenDisplayModes, which matches two of the populators named in DependsOn. Rows are picked by
 * joining AreaSites on @siteId, the same link the other area-scoped populators use.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof (ModePopulator))]
    [DependsOn(typeof (KitchenDisplayModePopulator))]
    [DependsOn(typeof (MenuItemCategoryPopulator))]
    internal class AreaPopulator : TablePopulator
    {
        protected override string DestinationTableName => "Areas";

        /// <summary>
        /// The DEFAULT clauses fill flags when an insert leaves them out; most default to 0, while
        /// EnableSeatnumber, ShowLocationNumberInCheckSearch, PrintMembershipInfoOnKitchen, the
        /// three Member flags and IsTippingEnabledByArea default to 1.
        /// KitchenDestinationDisplayModeId is nullable and, unlike KitchenDisplayModeId, carries no
        /// foreign key.
        /// </summary>
        protected override string CREATE_SQL => @"
CREATE TABLE [Areas] (
  [AreaId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [AgeVerificationRequired] bit DEFAULT ((0)) NOT NULL
, [PreAuthRequired] bit DEFAULT ((0)) NOT NULL
, [ExternalCode] int NULL
, [ModeId] uniqueidentifier NULL
, [KitchenDisplayModeId] uniqueidentifier NULL
, [KitchenDestinationDisplayModeId] uniqueidentifier NULL
, [IsGuestIdentifierRequired] bit DEFAULT (0) NOT NULL
, [EnableSeatnumber] bit DEFAULT ((1)) NOT NULL
, [IsItemCategoryRequired] bit DEFAULT ((0)) NOT NULL
, [MSRBehavior] int DEFAULT ((0)) NOT NULL
, [Icon] int DEFAULT ((0)) NOT NULL
, [UseEnhancedSearch] bit DEFAULT ((0)) NOT NULL
, [IsComboQuantity] bit DEFAULT ((0)) NOT NULL
, [EnableTextMessaging] bit DEFAULT ((0)) NOT NULL
, [UseEnhancedStartTab] bit DEFAULT ((0)) NOT NULL
, [ShowLocationNumberInCheckSearch] bit DEFAULT ((1)) NOT NULL
, [SendToKitchenWhenFinalized] bit DEFAULT ((0)) NOT NULL
, [FasterPaymentMethod] bit DEFAULT ((0)) NOT NULL
, [PrintMembershipInfoOnKitchen] bit DEFAULT ((1)) NOT NULL
, [MemberName] bit DEFAULT ((1)) NOT NULL
, [MemberPhone] bit DEFAULT ((1)) NOT NULL
, [MemberAddress] bit DEFAULT ((1)) NOT NULL
, [OverrideSitePaymentSignature] bit DEFAULT ((0)) NOT NULL
, [SignatureType] int DEFAULT ((0)) NOT NULL
, [IsSignatureRequired] bit DEFAULT ((0)) NOT NULL
, [IsTippingEnabledByArea] bit DEFAULT ((1)) NOT NULL
, CONSTRAINT [PK_Areas] PRIMARY KEY ([AreaId])
, CONSTRAINT [FK_Areas_KitchenDisplayModes] FOREIGN KEY ([KitchenDisplayModeId]) REFERENCES [KitchenDisplayModes]([KitchenDisplayModeId])
, CONSTRAINT [FK_Areas_ModeId] FOREIGN KEY ([ModeId]) REFERENCES [Modes]([ModeId])
)";

        protected override string SELECT_SQL => @"
SELECT
    a.AreaId,
    a.Name,
    a.Description,
    a.AgeVerificationRequired,
    a.PreAuthRequired,
    a.ExternalCode,
    a.ModeId,
    a.KitchenDisplayModeId,
    a.KitchenDestinationDisplayModeId,
    a.IsGuestIdentifierRequired,
    a.EnableSeatNumber,
    a.IsItemCategoryRequired,
    a.MSRBehavior,
    a.Icon,
    a.UseEnhancedSearch,
    a.IsComboQuantity,
    a.EnableTextMessaging,
    a.UseEnhancedStartTab,
    a.ShowLocationNumberInCheckSearch,
    a.SendToKitchenWhenFinalized,
    a.FasterPaymentMethod,
    a.PrintMembershipInfoOnKitchen,
    a.MemberName,
    a.MemberPhone,
    a.MemberAddress,
    a.OverrideSitePaymentSignature,
    a.SignatureType,
    a.IsSignatureRequired,
    a.IsTippingEnabledByArea
FROM 
    Areas a
INNER JOIN 
    AreaSites asi ON a.AreaId = asi.AreaId
WHERE 
    asi.SiteId = @siteId
                ";
    }
}
