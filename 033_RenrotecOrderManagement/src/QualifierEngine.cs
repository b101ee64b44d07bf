/*
 * Decides which configured programs apply to an order by matching order items' menu item ids
 * against the programs' qualifiers. GetAvailableProgramsForOrderItems runs every program through
 * GetQualifyingOrderItems. It keeps programs with at least one matching item and attaches a
 * supplied combo when the program has one. GetAvailableProgramIdsForComboMenuItemId works the
 * other way, from a combo menu item to the programs that list it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.OrderManagement.Data;
using Qualifier = Renrotec.DAL.DTO.Configuration.Qualifier;

namespace Renrotec.OrderManagement
{
    /// <summary>
    /// Matches order items against the qualifiers of the configured programs: an item qualifies
    /// when its menu item is one of a qualifier's menu items and none of its exclusions.
    /// </summary>
    public class QualifierEngine : IQualifierEngine
    {
        private readonly OrderEntryConfiguration _configuration;

        public QualifierEngine(OrderEntryConfiguration configuration)
        {
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public List<AvailableProgram> GetAvailableProgramsForOrderItems(List<OrderItem> orderItems, List<AvailableCombo> availableCombos = null)
        {
            var availablePrograms = new List<AvailableProgram>();
            foreach (var program in _configuration.Definitions.Programs.Values)
            {
                // Null qualifiers from the program's links are passed on and skipped inside
                // GetQualifyingOrderItems.
                var qualifyingItems = GetQualifyingOrderItems(program.ProgramQualifiers.Select(pq => pq.Qualifier).ToList(), orderItems);
                if (!qualifyingItems.Any())
                {
                    continue;
                }

                var availableProgram = new AvailableProgram(program);
                availableProgram.QualifyingOrderItemIds.AddRange(qualifyingItems.Select(oi => oi.OrderItemId));
                if (availableProgram.HasCombo && availableCombos != null)
                {
                    // Null when no supplied combo has the program's combo menu item id; programs
                    // without a combo, or a call without combos, leave it unset.
                    availableProgram.QualifyingCombo = availableCombos.FirstOrDefault(c => c.MenuItemId == availableProgram.QualifyingComboMenuItemId);
                }
                availablePrograms.Add(availableProgram);
            }
            return availablePrograms;
        }

        public List<OrderItem> GetQualifyingOrderItems(List<Qualifier> qualifiers, List<OrderItem> orderItems)
        {
            // Inclusions and exclusions are pooled over all qualifiers, so an exclusion in one
            // qualifier overrides an inclusion in another. For example, if A includes X and Y and
            // B excludes Y, only items for X qualify. Null qualifiers and null lists add nothing.
            var qualifyingMenuItemIds = new HashSet<Guid>(qualifiers.Where(q => q != null)
                .SelectMany(q => q.QualifierMenuItems ?? new List<DAL.DTO.Configuration.QualifierMenuItem>())
                .Select(qm => qm.MenuItemId));
            var excludedMenuItemIds = new HashSet<Guid>(qualifiers.Where(q => q != null)
                .SelectMany(q => q.QualifierMenuItemExclusions ?? new List<DAL.DTO.Configuration.QualifierMenuItemExclusion>())
                .Select(qe => qe.MenuItemId));
            // Keeps the input order and every matching item, including several items with the same
            // menu item.
            return orderItems.Where(oi => qualifyingMenuItemIds.Contains(oi.MenuItemId) && !excludedMenuItemIds.Contains(oi.MenuItemId)).ToList();
        }

        public List<Guid> GetAvailableProgramIdsForComboMenuItemId(Guid menuItemId)
        {
            // Both the program and the qualifier must be marked HasCombo, and the menu item must
            // be flagged IsCombo in that qualifier.
            return _configuration.Definitions.Programs.Values
                .Where(p => p.HasCombo && p.ProgramQualifiers.Any(pq => pq.Qualifier != null
                    && pq.Qualifier.HasCombo
                    && pq.Qualifier.QualifierMenuItems != null
                    && pq.Qualifier.QualifierMenuItems.Any(qm => qm.IsCombo && qm.MenuItemId == menuItemId)))
                .Select(p => p.ProgramId)
                .ToList();
        }
    }
}
