using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;

namespace CyvoFen.OrderEntry.CalculationEngine
{
    public static class MoneySplitter
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Smallest quantity step, matching QUANTITY_DECIMALS of 4.
        /// </summary>
        private const Decimal ONE_IOTA = 0.0001m;
        private const Decimal ONE_PENNY = 0.01m;
        private const int QUANTITY_DECIMALS = 4;
        private const int PRICE_DECIMALS = 2;
        private const int PENNIES_PER_DOLLAR = 100;
        /// <summary>
        /// Upper bound on the adjustment loops; hitting it logs an error and leaves totals
        /// unbalanced.
        /// </summary>
        private const int INFINITE_LOOP_ITERATION_COUNT = 10000; // defensive code to break infinite loops

        /// <summary>
        /// Split a transaction amount between one or more "split requests" on the receipt.
        /// Each split is for a quantity of some item in the receipt,
        /// and a new instance of that item will be created in the results - with its own price and split amount remainder.
        /// The price for each result could be anyting, but the total of all price results equals the origianl amount.
        /// Each price result maintains the same ratio to the total as the quantity request does.
        /// </summary>
        /// <typeparam name="T">Type of object representing one of the splits.</typeparam>
        /// <param name="originalMoneyAmount">The total amount of the receipt</param>
        /// <param name="splitRequests">The ordered lists of splits</param>
        public static List<SplitResult<T>> Split<T>(decimal originalMoneyAmount, ICollection<SplitRequest<T>> splitRequests)
        {
            // Requested quantities are fractions of the whole, so the price of each split is
            // quantity times the full amount.
            decimal quantityTotal = splitRequests.Sum(s => s.RequestedQuantity);

            var results = SplitWithoutAdjusting(originalMoneyAmount, quantityTotal, splitRequests);
            // Prices must be fixed before quantities, because quantities are recomputed from the
            // final prices.
            AdjustPricesToMatchOriginalTotal(originalMoneyAmount, quantityTotal, results);
            AdjustQuantitiesToMatchCalculatedPrices(originalMoneyAmount, results);

            return results;
        }

        private static List<SplitResult<T>> SplitWithoutAdjusting<T>(Decimal originalMoneyAmount, decimal quantityTotal, ICollection<SplitRequest<T>> requests)
        {
            return requests.Select(r =>
            {
                decimal requestedQuantity = r.RequestedQuantity;
                // Example: quantity 0.3333 of 10.00 gives 3.333, rounded to 3.33.
                var price = requestedQuantity * originalMoneyAmount;

                var pricedResult = new SplitResult<T>
                {
                    Item = r.Item,
                    RequestedQuantity = r.RequestedQuantity,
                    ResultQuantity = Math.Round(requestedQuantity, QUANTITY_DECIMALS),
                    SplitAmount = Math.Round(price, PRICE_DECIMALS)
                };
                return pricedResult;
            }).ToList();
        }

        ///<summary>
        /// Calculated prices will rarely be exactly equal to the original dollar amount because of rounding.
        /// To increase accuracy we will take a penny at a time from or add a penny to an object.
        /// When adding, we start with 0-price objects, then move from higher requested quantities towards lower requested quantities.
        /// </summary>
        private static void AdjustPricesToMatchOriginalTotal<T>(Decimal originalMoneyAmount, decimal quantityTotal, List<SplitResult<T>> results)
        {
            var overallPriceTotal = results.Sum(v => v.SplitAmount);
            var roundedMoneyPenniesToDistribute = Math.Round(originalMoneyAmount - overallPriceTotal, PRICE_DECIMALS);
            // When pennies are added, zero-priced results come first so they get a penny before any
            // larger share, then the largest quantities.
            var workableOrderedResults = results.OrderByDescending(r => roundedMoneyPenniesToDistribute > decimal.Zero && r.SplitAmount == decimal.Zero).ThenByDescending(r => r.RequestedQuantity).ToList();

            int debugLoopCount = 0;
            // At most one penny goes to each result in one pass, so a leftover larger than one
            // penny per result stays undistributed.
            for (var i = 0; roundedMoneyPenniesToDistribute != decimal.Zero && i < results.Count(); i++)
            {
                if (roundedMoneyPenniesToDistribute > decimal.Zero)
                {
                    workableOrderedResults[i].SplitAmount += ONE_PENNY;
                    roundedMoneyPenniesToDistribute -= ONE_PENNY;
                }
                else
                {
                    workableOrderedResults[i].SplitAmount -= ONE_PENNY;
                    roundedMoneyPenniesToDistribute += ONE_PENNY;
                }// defensive code to break infinite loops encountered in production
                if (debugLoopCount++ >= INFINITE_LOOP_ITERATION_COUNT)
                {
                    Log.ErrorFormat("Detected infinite loop. originalMoneyAmount = {0}, roundedAmountToDistribute = {1}, quantityTotal = {2}, results.Count = {3}", originalMoneyAmount, roundedMoneyPenniesToDistribute, quantityTotal, results.Count, string.Join(",", results.Select(r => r.SplitAmount.ToString())));
                    break;
                }
            }
        }

        /// <summary>
        /// We recalculate the quantity for results with different prices for each.
        /// All of the original quantities are retained on these new inventory items.
        /// </summary>
        private static void AdjustQuantitiesToMatchCalculatedPrices<T>(decimal originalDollarAmount, List<SplitResult<T>> splitResults)
        {
            foreach (var splitResult in splitResults)
            {
                // With a zero amount the price ratio is undefined, so the requested quantity is
                // kept.
                var quantity = originalDollarAmount == 0M ? splitResult.RequestedQuantity : splitResult.SplitAmount / originalDollarAmount;
                splitResult.ResultQuantity = Math.Round(quantity, QUANTITY_DECIMALS);
            }

            // Target is the rounded sum of requested quantities, not one, so partial splits keep
            // their total.
            var roundedQuantity = Math.Round(splitResults.Sum(sr => sr.RequestedQuantity), QUANTITY_DECIMALS);
            var preciseCalculatedQuantityTotal = splitResults.Sum(sr => sr.ResultQuantity);
            var roundingDelta = roundedQuantity - preciseCalculatedQuantityTotal;
            // Iotas go first to the largest absolute quantities, cycling around until the delta
            // reaches zero.
            var workableOrderedResults = splitResults.OrderByDescending(sr => Math.Abs(sr.RequestedQuantity)).ToList();
            int workableSplitCount = workableOrderedResults.Count;
            int debugLoopCount = 0;
            // An empty result list makes the modulo divide by zero once the delta is nonzero.
            for (int i = 0; roundingDelta != decimal.Zero; i = (i + 1) % workableSplitCount)
            {
                // add/remove an 'iota' from a workable item quantity
                if (roundingDelta > 0)
                {
                    workableOrderedResults[i].ResultQuantity += ONE_IOTA;
                    roundingDelta -= ONE_IOTA;
                }
                else
                {
                    workableOrderedResults[i].ResultQuantity -= ONE_IOTA;
                    roundingDelta += ONE_IOTA;
                }
                // defensive code to break  infinite loops encountered in production
                if (debugLoopCount++ >= INFINITE_LOOP_ITERATION_COUNT)
                {
                    Log.ErrorFormat("Detected infinite loop. originalDollarAmount = {0}, amountToDistribute = {1}, results.Count = {2}, ResultQuantities = {3}", originalDollarAmount, roundingDelta, splitResults.Count, string.Join(",", splitResults.Select(r => r.ResultQuantity.ToString())));
                    break;
                }
            }
        }
    }
}
