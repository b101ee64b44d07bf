/*
 * Serves as the entry point for applying and recalculating tax. Each public method first
 * initializes the shared TaxCalculator with the check, the site and the server's configured
 * calculation type, then delegates to it, logging and rethrowing any failure. Recalculation
 * follows a fixed order: each order item's taxes, then each gratuity's taxes, then the check-level
 * summary built from the updated item taxes. The overload that takes device and session ids also
 * compares each item's and gratuity's taxes before and after recalculation and publishes the
 * resulting update messages through TaxEventGenerator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Renrotec.Common.Messages;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using log4net;

namespace Renrotec.TaxEngine.Management
{
    public class TaxEngineManager : ITaxEngineManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly TaxCalculator _taxCalculator;
        private readonly TaxEventGenerator _eventGenerator;

        public TaxEngineManager(TaxCalculator taxCalculator, TaxEventGenerator eventGenerator)
        {
            _taxCalculator = taxCalculator;
            _eventGenerator = eventGenerator;
        }

        public void ApplyEligibleTaxes(OrderEntryConfiguration configuration, OrderItem orderItem, Order order, Guid siteId)
        {
            // The order's items are wrapped in a throwaway Check so the same path runs; only its
            // item list reaches the calculator's snapshot.
            var check = new Check
            {
                OrderItems = order.OrderItems.ToList()
            };

            ApplyEligibleTaxes(configuration, orderItem, check, siteId);
        }

        public void ApplyEligibleTaxes(OrderEntryConfiguration configuration, OrderItem orderItem, Check check, Guid siteId)
        {
            try
            {
                // Initialization runs on every call because the calculator is shared and still
                // holds the context of the previous call.
                Initialize(check, siteId, ServerSystemSetting.TaxCalculationType);
                _taxCalculator.ApplyEligibleTaxes(configuration, orderItem);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public void ApplyEligibleTaxes(CheckGratuity checkGratuity, Check check, Guid siteId)
        {
            try
            {
                Initialize(check, siteId, ServerSystemSetting.TaxCalculationType);
                _taxCalculator.ApplyEligibleTaxes(checkGratuity);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public void RecalculateTaxAmount(Check check, Guid siteId)
        {
            try
            {
                Initialize(check, siteId, ServerSystemSetting.TaxCalculationType);

                // When OrderItems is null, neither item nor check recalculation runs, but
                // gratuities are still recalculated.
                if (check.OrderItems != null)
                {
                    foreach (var orderItem in check.OrderItems)
                    {
                        _taxCalculator.RecalculateTax(orderItem);
                    }
                }

                if (check.CheckGratuities != null)
                {
                    foreach (var gratuity in check.CheckGratuities)
                    {
                        _taxCalculator.RecalculateTax(gratuity);
                    }
                }

                // The check summary reads the item taxes, so it has to come after the item loop
                // has refreshed them.
                if (check.OrderItems != null)
                {
                    _taxCalculator.RecalculateTax(check);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public void RecalculateTaxAmount(Check check, Guid deviceId, Guid siteId, Guid sessionId, bool broadcastLocalMessage)
        {
            try
            {
                Initialize(check, siteId, ServerSystemSetting.TaxCalculationType);

                // The capacity of 2 is only an initial size; up to three messages can be added.
                var messages = new List<RenrotecMessage>(2);
                var comparer = new TaxesComparer();

                if (check.OrderItems != null)
                {
                    // determine if the taxes updated
                    bool itemTaxesDiffer = false;
                    foreach (var orderItem in check.OrderItems)
                    {
                        // The snapshot is taken before recalculation so the comparison below sees
                        // the old values.
                        var originalOrderItemTaxes = orderItem.Taxes.DeepClone();

                        _taxCalculator.RecalculateTax(orderItem);

                        // were any updated?
                        foreach (var itemTax in orderItem.Taxes)
                        {
                            // Old and new taxes are matched by TaxId. A tax with no old
                            // counterpart is compared against null, and SingleOrDefault throws if
                            // the snapshot holds two taxes with the same TaxId.
                            var originalTax = originalOrderItemTaxes.SingleOrDefault(t => t.TaxId == itemTax.TaxId);
                            // The break leaves only the inner loop; the outer loop keeps going so
                            // every item is still recalculated.
                            if (!comparer.Equals(originalTax, itemTax))
                            {
                                itemTaxesDiffer = true;
                                break;
                            }
                        }
                    }

                    if (itemTaxesDiffer)
                    {
                        // At most one item message is produced per call, however many items
                        // changed.
                        messages.Add(_eventGenerator.CreateOrderItemUpdatedMessage(deviceId, sessionId, broadcastLocalMessage));
                    }
                }

                if (check.CheckGratuities != null)
                {
                    // determine if the taxes updated
                    bool gratuityTaxesDiffer = false;
                    foreach (var gratuity in check.CheckGratuities)
                    {
                        var originalOrderItemTaxes = gratuity.CheckGratuityTaxes.DeepClone();

                        _taxCalculator.RecalculateTax(gratuity);

                        // were any updated?
                        foreach (var itemTax in gratuity.CheckGratuityTaxes)
                        {
                            var originalTax = originalOrderItemTaxes.SingleOrDefault(t => t.TaxId == itemTax.TaxId);
                            if (!comparer.Equals(originalTax, itemTax))
                            {
                                gratuityTaxesDiffer = true;
                                break;
                            }
                        }
                    }

                    // Likewise, a single gratuity message covers all changed gratuities.
                    if (gratuityTaxesDiffer)
                    {
                        messages.Add(_eventGenerator.CreateGratuityUpdatedMessage(deviceId, sessionId, broadcastLocalMessage));
                    }
                }

                if (check.OrderItems != null)
                {
                    _taxCalculator.RecalculateTax(check);
                    // The check update message is added whenever OrderItems is not null, whether
                    // or not any amount changed.
                    messages.Add(_eventGenerator.CreateCheckUpdateMessage(deviceId, sessionId, broadcastLocalMessage));
                }

                // Messages go out only after all recalculation has succeeded; an exception earlier
                // means none are sent.
                _eventGenerator.SendMessages(messages);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        private void Initialize(Check check, Guid siteId, int taxCalculationType)
        {
            _taxCalculator.Initialize(check, siteId, taxCalculationType);
        }
    }
}
