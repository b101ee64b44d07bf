/*
 * Checks the CommonResource strings and the fault that RenrotecInvalidOrderItemsException.Throw
 * produces. One test reads every public static string property by reflection and fails on any that
 * is null or empty. The other formats an order-item message and expects the fault's reason and its
 * detail message to be that same text.
 */
using System.Linq;
using System.Reflection;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Xunit;

namespace Backend.Tests
{
    public class CommonResourceTests
    {
        [Fact]
        public void EveryKey_HasText()
        {
            // GetValue(null) works because the properties are static; a null value fails the same
            // way as an empty one.
            var missing = typeof(CommonResource).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string) && string.IsNullOrEmpty((string)p.GetValue(null)))
                .Select(p => p.Name);

            Assert.Empty(missing);
        }

        [Fact]
        public void Throw_FaultReasonIsTheFormattedDetailMessage()
        {
            // As AdjustmentManager rejects an unknown order item.
            var fault = new RenrotecInvalidOrderItemsException(string.Format(CommonResource.adjustment_InvalidOrderItem, 42)).Throw();

            // The resource format, filled in with 42, is expected to read exactly so.
            Assert.Equal("Invalid order item 42.", fault.Reason.ToString());
            Assert.Equal(fault.Reason.ToString(), fault.Detail.Message);
        }
    }
}
