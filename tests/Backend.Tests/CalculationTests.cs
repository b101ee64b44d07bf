/*
 * Recalculates checks with CheckCalculationHandler and checks the numbers, building the handler
 * the way CheckService does, from the in-memory OrderEntryConfiguration. Each test builds a Check
 * from OrderItems made by Item, which gives every item one 8.25% tax, then runs UpdateSubtotal and
 * compares item prices, taxes, subtotals and gratuity with worked figures. The balance test also
 * registers the handler in a Unity container and runs UnityConfiguration.Configure before asking
 * the check for its balance. The last test maps a data-layer Payment to the reporting DTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.OrderEntry.CalculationEngine;
using CyvoFen.OrderEntry.CalculationEngine.Mappings;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Unity;
using Xunit;
using Gratuity = Renrotec.DAL.DTO.Configuration.Gratuity;

namespace Backend.Tests
{
    public class CalculationTests
    {
        /// <summary>
        /// Static, so every call to Handler registers the same reason and gratuity ids that the
        /// checks' adjustments and gratuities refer to.
        /// </summary>
        private static readonly Guid CompId = Guid.NewGuid();
        private static readonly Guid DiscountId = Guid.NewGuid();
        private static readonly Guid GratuityId = Guid.NewGuid();

        private static CheckCalculationHandler Handler()
        {
            // As CheckService builds it, from the in-memory configuration.
            var config = OrderEntryConfiguration.Instance;
            // This writes into the shared OrderEntryConfiguration.Instance, so each call replaces
            // the dictionaries for every test that uses that instance.
            config.Definitions.AdjustmentReasons = new Dictionary<Guid, AdjustmentReason>
            {
                { CompId, new AdjustmentReason { AdjustmentReasonId = CompId, AdjustmentType = AdjustmentType.Comp } },
                { DiscountId, new AdjustmentReason { AdjustmentReasonId = DiscountId, AdjustmentType = AdjustmentType.Discount } }
            };
            config.Definitions.Gratuities = new Dictionary<Guid, Gratuity>
            {
                { GratuityId, new Gratuity { GratuityId = GratuityId, Amount = 0.18m, IsPercentage = true, IsBasedOnNetSales = true } }
            };
            return new CheckCalculationHandler(config);
        }

        private static OrderItem Item(decimal price, decimal quantity, params OrderAdjustment[] adjustments)
        {
            var item = new OrderItem { OrderItemId = Guid.NewGuid(), Price = price, Quantity = quantity };
            // Each item gets its own tax row with a new id at 8.25%, so the expected taxes below
            // are 0.0825 x the taxable unit price, rounded, times quantity.
            item.Taxes.Add(new OrderItemTax { TaxId = Guid.NewGuid(), TaxRate = 0.0825m });
            // AddRange needs the list to exist; the null-list test clears it only after the item
            // has been added to the check.
            item.OrderItemAdjustments.AddRange(adjustments);
            return item;
        }

        private static Check MadeCheck()
        {
            var check = new Check();
            // 10% taxable comp on 2 x 10.00, and a 5.00 item with a component.
            check.Add(Item(10m, 2m, new OrderAdjustment { AdjustmentReasonId = CompId, IsPercentage = true, AdjustmentAmount = 10m, IsTaxable = true }));
            var withComponent = Item(5m, 1m);
            withComponent.Components.Add(new OrderItemComponent { ComponentId = Guid.NewGuid(), Name = "Cheese", Price = 0m });
            check.Add(withComponent);
            // Only the gratuity id is set; the amount is expected to be filled in by the
            // recalculation from the configured gratuity.
            check.CheckGratuities.Add(new CheckGratuity { GratuityId = GratuityId });
            return check;
        }

        [Fact]
        public void Recalculate_AdjustsItemsTaxesPerUnitAndAddsGratuity()
        {
            var check = MadeCheck();
            var handler = Handler();

            check.UpdateSubtotal(handler);

            var items = check.GetOrderItemList();
            // 2 x 10.00 = 20.00, less the 10% comp of 2.00, gives 18.00; the comp is taxable, so
            // the taxable price is also 18.00.
            Assert.Equal(18.00m, items[0].ExtendedPrice);
            Assert.Equal(18.00m, items[0].TaxablePrice);
            // 9.00 x 0.0825 = 0.7425 rounds to 0.74 per unit, times 2.
            Assert.Equal(1.48m, items[0].Tax);
            // 5.00 x 0.0825 = 0.4125, which rounds to 0.41; the zero-priced component adds
            // nothing.
            Assert.Equal(0.41m, items[1].Tax);
            // SubTotal is before adjustments (20.00 + 5.00); ExtendedSubTotal is after them (18.00
            // + 5.00).
            Assert.Equal(25.00m, check.SubTotal);
            Assert.Equal(23.00m, check.ExtendedSubTotal);
            // 18% of the net sales 23.00.
            Assert.Equal(4.14m, check.CheckGratuities[0].GratuityAmount);
            // The comp of -2.00 and the gratuity of +4.14 make up the expected adjustment total.
            Assert.Equal(-2.00m + 4.14m, check.GetExpectedCheckAdjustmentTotal());

            // TaxOwed is set by hand from every tax row's Owed, 1.48 + 0.41 = 1.89, before the
            // total is asked for.
            check.TaxOwed = items.Sum(i => i.Taxes.Sum(t => t.Owed));
            Assert.Equal(23.00m + 4.14m + 1.89m, check.GetExpectedCheckTotal(handler));
        }

        [Fact]
        public void Recalculate_DiscountTakesTheWholeItemAndUnknownReasonNothing()
        {
            var check = new Check();
            // A flat 1.00 discount on an 8.00 item, yet the item is expected to drop to 0, as the
            // test's name says the discount takes the whole item.
            check.Add(Item(8m, 1m, new OrderAdjustment { AdjustmentReasonId = DiscountId, AdjustmentAmount = 1m }));
            // This reason id is in neither dictionary, so the adjustment is expected to change
            // nothing and the 6.00 item keeps its price.
            check.Add(Item(6m, 1m, new OrderAdjustment { AdjustmentReasonId = Guid.NewGuid(), AdjustmentAmount = 1m }));

            check.UpdateSubtotal(Handler());

            var items = check.GetOrderItemList();
            Assert.Equal(0m, items[0].ExtendedPrice);
            // The discount is not taxable, so the item is still taxed in full.
            Assert.Equal(0.66m, items[0].Tax);
            Assert.Equal(6m, items[1].ExtendedPrice);
        }

        [Fact]
        public void Recalculate_PricesAnItemWhoseAdjustmentListIsNull()
        {
            var check = new Check();
            var item = Item(5m, 2m);
            check.Add(item);
            // Cleared after Add, so the check holds an item whose adjustment list is null when it
            // recalculates; 2 x 5.00 = 10.00 is still expected.
            item.OrderItemAdjustments = null;

            check.UpdateSubtotal(Handler());

            Assert.Equal(10m, item.ExtendedPrice);
            Assert.Equal(10m, check.ExtendedSubTotal);
        }

        [Fact]
        public void BalanceDue_CountsApprovedCapturesOnly()
        {
            var container = new UnityContainer();
            // BalanceDue takes no handler argument, unlike GetExpectedCheckTotal, so the handler
            // is registered as an instance before the container is configured.
            container.RegisterInstance(Handler());
            UnityConfiguration.Configure(container);
            var check = MadeCheck();
            check.AppliedPayments.Add(new Payment { Amount = 20m, PaymentStatus = AuthorizationStatus.Approved, TransactionType = TransactionType.Capture });
            check.AppliedPayments.Add(new Payment { Amount = 50m, PaymentStatus = AuthorizationStatus.Approved, TransactionType = TransactionType.Authorization });

            Assert.True(check.HasPayments());
            // The check comes to 23.00 + 4.14 = 27.14; only the approved capture of 20.00 counts,
            // not the 50.00 authorization, leaving 7.14.
            Assert.Equal(23.00m + 4.14m - 20m, check.BalanceDue());
            // Counting the authorization as well, 70.00 exceeds 27.14, and the expected unpaid
            // balance is 0, not a negative amount.
            Assert.Equal(0m, check.UnpaidBalanceIncludeAuthorizations());
        }

        [Fact]
        public void MapPayment_MapsEnumsByName()
        {
            // The data layer numbers Credit 7, the reporting DTO numbers it 1.
            var payment = Checks.MapPayment(new Payment { PaymentType = PaymentType.Credit, PaymentStatus = AuthorizationStatus.Approved, Amount = 12m });

            Assert.Equal(CyvoFen.Reporting.BI.DTO.Sales.Payments.PaymentType.Credit, payment.PaymentType);
            Assert.Equal(CyvoFen.Reporting.BI.DTO.Sales.Payments.AuthorizationStatus.Approved, payment.PaymentStatus);
        }
    }
}
