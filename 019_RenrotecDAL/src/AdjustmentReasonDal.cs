/*
 * Reads adjustment reasons from the data context that the GenericDal base supplies, and overrides
 * the base's key selector and its whole-set and by-id reads. Two further queries filter reasons by
 * their adjustment type's EnumName, or map one reason into a flat DTO.AdjustmentReason with
 * defaults for nullable columns. Each method builds a LINQ query, which runs only once, at ToList
 * or FirstOrDefault.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO;
using Renrotec.DAL.Interface;

namespace Renrotec.DAL
{
    public class AdjustmentReasonDal : GenericDal<AdjustmentReason>, IAdjustmentReasonDal
    {
        /// <summary>
        /// Names AdjustmentReasonID as this entity's Guid key for the GenericDal base.
        /// </summary>
        protected override Func<AdjustmentReason, Guid> PrimaryKeyField
        {
            get { return reason => reason.AdjustmentReasonID; }
        }

        public override List<AdjustmentReason> SelectRecordAll()
        {
            // Include eager-loads the AdjustmentType and MenuItems navigation properties in the
            // same query, so each returned reason carries them; Select(r => r) is only an identity
            // projection.
            return DataContext.AdjustmentReasons.Include("AdjustmentType").Include("MenuItems").Select(r => r).ToList();
        }

        public override AdjustmentReason SelectRecordById(Guid id)
        {
            // Unlike SelectRecordAll, no Include is applied here; null is returned when no reason
            // has this id.
            return DataContext.AdjustmentReasons.Where(r => r.AdjustmentReasonID == id).FirstOrDefault();
        }

        public List<AdjustmentReason> GetAdjustmentReasonsByEnumName(string adjustmentType, bool includeSystemGenerated = false)
        {
            // Joins each reason to its type and lowercases both EnumName and the argument before
            // comparing, so "ItemDiscount" and "itemdiscount" select the same type.
            var data = from r in DataContext.AdjustmentReasons
                       join t in DataContext.AdjustmentTypes on r.AdjustmentTypeID equals t.AdjustmentTypeID
                       select new { ReasonLookup = r, TypeEnumName = t.EnumName }
                           into x
                           where x.TypeEnumName.ToLower() == adjustmentType.ToLower()
                           select x.ReasonLookup;
            // System-generated reasons are left out by default; the extra Where is composed onto
            // the query before it runs, so the filter executes in the same database query at
            // ToList.
            if (!includeSystemGenerated)
            {
                data = data.Where(a => a.IsSystemGenerated == false);
            }
            return data.ToList();
        }

        public DTO.AdjustmentReason GetAdjustmentReasonsById(Guid adjustmentReasonId)
        {
            // Projects inside the query, so only the listed columns are read; the ?? fallbacks
            // turn a null DefaultAmount into 0 and a null IncludeItemsInGrossSales into false, and
            // these are the only fields given defaults.
            var data = from r in DataContext.AdjustmentReasons
                       where r.AdjustmentReasonID == adjustmentReasonId
                       select new DTO.AdjustmentReason
                       {
                           AdjustmentReasonId = r.AdjustmentReasonID,
                           AdjustmentTypeId = r.AdjustmentTypeID,
                           AllowUserDefinableAmount = r.AllowUserDefinableAmount,
                           CheckApplicable = r.CheckApplicable,
                           DefaultAmount = r.DefaultAmount ?? 0,
                           Description = r.Description,
                           IncludeItemsInGrossSales = r.IncludeItemsInGrossSales ?? false,
                           IsPercentage = r.IsPercentage,
                           IsProgramAdjustment = r.IsProgramAdjustment,
                           ItemApplicable = r.ItemApplicable,
                           IsTaxable = r.IsTaxable,
                           StartDateTime = r.StartDateTime,
                           EndDateTime = r.EndDateTime,
                           AllowDiscountUsedMultipleTimes = r.AllowDiscountUsedMultipleTimes,
                           Alert = r.Alert,
                           DollarThreshold = r.DollarThreshold,
                           PercentageThreshold = r.PercentageThreshold,
                           AlwaysApplyToAllEligibleItems = r.AlwaysApplyToAllEligibleItems
                           
                       };
            // AsEnumerable().ToList() loads every matching row before FirstOrDefault picks one;
            // null comes back when no reason has the id.
            return data.AsEnumerable().ToList().FirstOrDefault();
        }

    }
}
