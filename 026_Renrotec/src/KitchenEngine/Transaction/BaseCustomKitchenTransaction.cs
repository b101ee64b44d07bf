/*
 * Builds the kitchen component list for one order item by letting a parser split its components
 * into removed, added, extra and serving-option-changed groups, then having the base class build
 * each group under its own modifier. Added and extra entries take serving options from the
 * matching component in the passed list, and blank option names are filled from the menu. When the
 * parser reports no non-standard components, the result is an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using CyvoFen.Core.DTO.Data;

namespace Renrotec.KitchenEngine.Transaction
{
    public abstract class BaseCustomKitchenTransaction : BaseKitchenTransaction
    {
        private readonly OrderEntryConfiguration _configuration;

        protected BaseCustomKitchenTransaction(OrderType orderType, KitchenCheck c, KitchenOutputConfiguration outputConfiguration, OrderEntryConfiguration configuration) : base(orderType, c, outputConfiguration, configuration)
        {
            _configuration = configuration;
        }

        protected override List<Component> GetComponentList(Renrotec.DAL.DTO.OrderItems.OrderItem orderItem, List<Component> components, Component.ComponentModifier componentModifier)
        {
            List<Component> usedComponents = new List<Component>();
            using (var parser = new KitchenComponentParser(orderItem, _configuration))
            {
                if (parser.HasNonStandardComponents)
                {
                    // Removed components go in first, marked NoPrep, so they lead the returned
                    // list.
                    usedComponents.AddRange(base.GetComponentList(orderItem, parser.RemovedComponents.ToList(), Component.ComponentModifier.NoPrep));
                    var used = base.GetComponentList(orderItem, parser.AddedComponents.ToList(), Component.ComponentModifier.None);
                    used.AddRange(base.GetComponentList(orderItem, parser.ExtraComponents.ToList(), Component.ComponentModifier.Extra));
                    // Matching is by Id against the passed components; the first match wins, and
                    // entries with no match keep their own serving options.
                    foreach (var mod in used)
                    {
                        //Find the item in the original list.
                        var item = components.FirstOrDefault(c => c.Id == mod.Id);
                        //If the item is found in the original list, check the serving options for non standard components.
                        if (item != null)
                        {
                            mod.ServingOptions = item.ServingOptions;

                            //Set the serving option names on the modified (or added/extra) list to the name of the corresponding Serving Option that was found on the original list.
                            foreach (GenericOrderedItem servingOption in mod.ServingOptions)
                            {
                                Renrotec.DAL.DTO.MenuItems.ServingOption menuServingOption;
                                // When the Id is not on the menu, TryGetValue leaves
                                // menuServingOption null, so the name check below skips it;
                                // inactive menu options are skipped as well.
                                if (!_configuration.Menu.ServingOptions.TryGetValue(servingOption.Id, out menuServingOption) || menuServingOption.IsActive)
                                {
                                    if (string.IsNullOrEmpty(servingOption.Name) && menuServingOption != null)
                                    {
                                        // PrepDescription wins when present, otherwise the menu
                                        // Name is used.
                                        servingOption.Name = string.IsNullOrEmpty(menuServingOption.PrepDescription)
                                            ? menuServingOption.Name
                                            : menuServingOption.PrepDescription;
                                    }
                                }
                            }
                        }
                    }
                    usedComponents.AddRange(used);

                    // A component that only changed serving options is added once, and only if no
                    // removed, added or extra entry with the same Id is already in the list.
                    foreach (var item in base.GetComponentList(orderItem, parser.ComponentsWithDifferentServingOptions.ToList(), Component.ComponentModifier.ServOpt))
                    {
                        //Make sure it hasn't already been added.
                        if (usedComponents.Where(i => i.Id == item.Id).Count() <= 0)
                            usedComponents.Add(item);
                    }
                }
            }
            return usedComponents;
        }
    }
}
