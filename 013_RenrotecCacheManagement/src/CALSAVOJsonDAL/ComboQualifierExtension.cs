/*
 * Converts cached ComboQualifiers records into ComboQualifier objects with the same seven fields:
 * combo id, name, required quantity, required dollar amount, priority, qualifier id and the
 * qualification-only flag. GetAllItems keeps every record. GetItemsByComboId keeps one combo's
 * qualifiers, and ComboExtension uses it to fill Combo.ComboQualifiers.
 */
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter;
using CALSAVOModels = MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class ComboQualifierExtension
    {
        public static List<ComboQualifier> GetAllItems(this List<CALSAVOModels.ComboQualifiers> comboQualifiers)
        {
            return (from cq in comboQualifiers
                select new ComboQualifier
                {
                    ComboId = cq.ComboId,
                    Name = cq.Name,
                    OrderItemQuantityRequired = cq.OrderItemQuantityRequired,
                    Priority = cq.Priority,
                    QualifierId = cq.QualifierId,
                    IsForQualificationOnly = cq.IsForQualificationOnly,
                    OrderItemDollarAmountRequired = cq.OrderItemDollarAmountRequired
                }).ToList();
        }

        /// <summary>
        /// Results stay in source order because Priority is copied but not used for sorting. A
        /// combo with no qualifiers gets an empty list, not null.
        /// </summary>
        public static List<ComboQualifier> GetItemsByComboId(this List<CALSAVOModels.ComboQualifiers> comboQualifiers,
            System.Guid comboId)
        {
            return (from cq in comboQualifiers
                where cq.ComboId == comboId
                select new ComboQualifier
                {
                    ComboId = cq.ComboId,
                    Name = cq.Name,
                    OrderItemQuantityRequired = cq.OrderItemQuantityRequired,
                    Priority = cq.Priority,
                    QualifierId = cq.QualifierId,
                    IsForQualificationOnly = cq.IsForQualificationOnly,
                    OrderItemDollarAmountRequired = cq.OrderItemDollarAmountRequired
                }).ToList();
        }
    }
}
