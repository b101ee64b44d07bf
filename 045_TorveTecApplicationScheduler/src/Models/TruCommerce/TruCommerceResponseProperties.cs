/*
 * Shapes for a paged item listing read by Newtonsoft.Json. GetItemsResponse pairs a
 * GetItemsMetadata block with a list of Item records, and each Item nests Price objects for its
 * effective and regular prices and PromoPrice objects for its promotions. Every property is bound
 * to its JSON key by a JsonProperty attribute, so renaming a property leaves the wire format
 * unchanged, while changing an attribute string breaks that binding. The classes only hold data;
 * nothing here validates, converts or computes values.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TorveTec.Application.Scheduler.Models.TruCommerce
{
    /// <summary>
    /// Paging counters from the metadata block, stored as given and never checked against each
    /// other or against the length of Items.
    /// </summary>
    public class GetItemsMetadata
    {
        [JsonProperty("offset")]
        public int Offset { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("pageSize")]
        public int PageSize { get; set; }

        [JsonProperty("remaining")]
        public int Remaining { get; set; }
    }

    public class GetItemsResponse
    {
        /// <summary>
        /// Stays null when the JSON has no metadata key, because Newtonsoft.Json leaves absent
        /// members at their default value; the same holds for Items.
        /// </summary>
        [JsonProperty("metadata")]
        public GetItemsMetadata Metadata { get; set; }

        [JsonProperty("items")]
        public List<Item> Items { get; set; }
    }
   
    /// <summary>
    /// One catalogue item as sent in the items array. Flag-like values come in three JSON shapes:
    /// ints (AlcoholFlag, TobaccoFlag), strings (FoodstampFlag, EcommerceFlag, Active) and bools
    /// (the required, restricted and item-kind flags). Changing one declared type changes which
    /// JSON tokens deserialize without error.
    /// </summary>
    public class Item
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("hostType")]
        public int HostType { get; set; }

        [JsonProperty("upcEAN")]
        public string UpcEAN { get; set; }

        [JsonProperty("department")]
        public int Department { get; set; }

        [JsonProperty("departmentName")]
        public string DepartmentName { get; set; }

        [JsonProperty("storePosDepartment")]
        public string StorePosDepartment { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("taxFlags")]
        public string TaxFlags { get; set; }

        [JsonProperty("alcoholFlag")]
        public int AlcoholFlag { get; set; }

        [JsonProperty("tobaccoFlag")]
        public int TobaccoFlag { get; set; }

        [JsonProperty("sellSize")]
        public double SellSize { get; set; }

        [JsonProperty("unitOfMeasure")]
        public string UnitOfMeasure { get; set; }

        /// <summary>
        /// Dates stay as raw strings, as in Price, and no format is parsed or enforced here.
        /// </summary>
        [JsonProperty("lastMovementDate")]
        public string LastMovementDate { get; set; }

        [JsonProperty("dateModified")]
        public string DateModified { get; set; }

        [JsonProperty("image")]
        public string Image { get; set; }

        [JsonProperty("foodstampFlag")]
        public string FoodstampFlag { get; set; }

        [JsonProperty("ecommerceFlag")]
        public string EcommerceFlag { get; set; }

        [JsonProperty("mixMatchCode")]
        public string MixMatchCode { get; set; }

        [JsonProperty("shortDescription")]
        public string ShortDescription { get; set; }

        [JsonProperty("bottleDeposit")]
        public int BottleDeposit { get; set; }

        [JsonProperty("active")]
        public string Active { get; set; }

        [JsonProperty("storePosDepartmentDesc")]
        public string StorePosDepartmentDesc { get; set; }

        [JsonProperty("taxClass")]
        public string TaxClass { get; set; }

        [JsonProperty("soldQtyInPast90Days")]
        public int SoldQtyInPast90Days { get; set; }

        [JsonProperty("qtyNotAllowed")]
        public bool QtyNotAllowed { get; set; }

        [JsonProperty("weightRequired")]
        public bool WeightRequired { get; set; }

        [JsonProperty("qtyRequired")]
        public bool QtyRequired { get; set; }

        [JsonProperty("priceRequired")]
        public bool PriceRequired { get; set; }

        [JsonProperty("notForSale")]
        public bool NotForSale { get; set; }

        [JsonProperty("restricted")]
        public bool Restricted { get; set; }

        [JsonProperty("noDiscount")]
        public bool NoDiscount { get; set; }

        [JsonProperty("noLabel")]
        public bool NoLabel { get; set; }

        [JsonProperty("fuelItem")]
        public bool FuelItem { get; set; }

        [JsonProperty("pointsItem")]
        public bool PointsItem { get; set; }

        [JsonProperty("type")]
        public int Type { get; set; }

        [JsonProperty("tareCode")]
        public string TareCode { get; set; }

        [JsonProperty("linkedItem")]
        public string LinkedItem { get; set; }

        [JsonProperty("wicItem")]
        public bool WicItem { get; set; }

        [JsonProperty("localItem")]
        public bool LocalItem { get; set; }

        [JsonProperty("valueCardType")]
        public int ValueCardType { get; set; }

        [JsonProperty("easType")]
        public int EasType { get; set; }

        [JsonProperty("qhcpItem")]
        public bool QhcpItem { get; set; }

        [JsonProperty("rxItem")]
        public bool RxItem { get; set; }

        [JsonProperty("itemCost")]
        public double ItemCost { get; set; }

        /// <summary>
        /// A single Price object, unlike the RegPrices list below. If the key is missing or null,
        /// the property stays null, so readers must check it before use.
        /// </summary>
        [JsonProperty("effectivePrice")]
        public Price EffectivePrice { get; set; }

        /// <summary>
        /// The effective promotion is kept as a plain string, not as a PromoPrice object like the
        /// entries of RegPromotions.
        /// </summary>
        [JsonProperty("effectivePromotion")]
        public string EffectivePromotion { get; set; }

        [JsonProperty("regPrices")]
        public List<Price> RegPrices { get; set; }

        /// <summary>
        /// Typed as PromoPrice, so each promotion entry fills both the inherited Price fields and
        /// the promotion text fields.
        /// </summary>
        [JsonProperty("regPromotions")]
        public List<PromoPrice> RegPromotions { get; set; }

        /// <summary>
        /// Kept as one string; this class does not parse any structure inside it into ItemAttribute
        /// objects.
        /// </summary>
        [JsonProperty("itemAttributes")]
        public string ItemAttributes { get; set; }

        [JsonProperty("packageSize")]
        public string PackageSize { get; set; }

        [JsonProperty("itemGroupCode")]
        public string ItemGroupCode { get; set; }

        [JsonProperty("aisleNumber")]
        public string AisleNumber { get; set; }

        [JsonProperty("shelfNumber")]
        public string ShelfNumber { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("vendorCode")]
        public string VendorCode { get; set; }

        [JsonProperty("vendorItemCode")]
        public string VendorItemCode { get; set; }

        [JsonProperty("linkedDeposit")]
        public string LinkedDeposit { get; set; }

        [JsonProperty("minPurchaseAmount")]
        public double MinPurchaseAmount { get; set; }

        [JsonProperty("minPurchaseType")]
        public string MinPurchaseType { get; set; }

        [JsonProperty("couponType")]
        public string CouponType { get; set; }

        [JsonProperty("manfCode")]
        public string ManfCode { get; set; }

        [JsonProperty("validationType")]
        public string ValidationType { get; set; }

        [JsonProperty("couponWeightLimit")]
        public int CouponWeightLimit { get; set; }

        [JsonProperty("crossPromotion")]
        public bool CrossPromotion { get; set; }

        [JsonProperty("brandName")]
        public string BrandName { get; set; }

        /// <summary>
        /// Stored as a double, so fractional on-hand quantities such as 2.5 deserialize without
        /// error.
        /// </summary>
        [JsonProperty("onhand")]
        public double Onhand { get; set; }

        [JsonProperty("ebtItem")]
        public bool EbtItem { get; set; }

        [JsonProperty("modifiedBy")]
        public string ModifiedBy { get; set; }
    }

    /// <summary>
    /// Adds promotion text and a group id to Price. Newtonsoft.Json also reads the JsonProperty
    /// attributes inherited from Price, so one JSON object fills both sets of fields.
    /// </summary>
    public class PromoPrice : Price
    {
        [JsonProperty("blowLine")]
        public string BlowLine { get; set; }

        [JsonProperty("offerText")]
        public string OfferText { get; set; }

        [JsonProperty("overLine")]
        public string OverLine { get; set; }

        [JsonProperty("groupId")]
        public string GroupId { get; set; }
    }
}
