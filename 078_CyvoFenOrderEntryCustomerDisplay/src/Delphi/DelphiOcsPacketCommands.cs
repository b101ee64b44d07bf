/*
 * Builds the byte packets sent to a customer order display. Each public method returns a new
 * array, and all but one are framed by byte 2 at the start and byte 3 at the end. Inside the frame
 * is a command byte and ASCII fields joined by colons. Item, modifier, adjustment and gratuity
 * methods turn order data into those fields, while ShowOrderTotal reads the session's current
 * order and its read-only check list to work out subtotal, tax and total. The colon delimiter is
 * the only shared state, and nothing records what was sent, so callers decide the order of
 * packets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using CyvoFen.OrderEntry.CalculationEngine;

namespace CyvoFen.OrderEntry.CustomerDisplay.Delphi
{
	public class DelphiOcsPacketCommands
	{
		/// <summary>
		/// Written between fields but never after the last one, so a packet with n fields carries
		/// n-1 colons.
		/// </summary>
		private readonly byte[] delimiter = Encoding.ASCII.GetBytes(":");

		/// <summary>
		/// The only packet without the 2/3 frame: it is a single command byte.
		/// </summary>
		public byte[] CheckSerialCommunication()
		{
			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)DelphiOcsCommands.SerialCommunication);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// OpenStore and CloseStore share one layout, a control command byte followed by a
		/// sub-command byte, and differ only in that sub-command.
		/// </summary>
		public byte[] OpenStore()
		{
			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)DelphiOcsCommands.ControlCommand);
				memoryStream.WriteByte((byte)DelphiOcsControlCommands.ContinueEntry);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		public byte[] CloseStore()
		{
			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)DelphiOcsCommands.ControlCommand);
				memoryStream.WriteByte((byte)DelphiOcsControlCommands.StartSleepMode);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// A bare Clear command with no payload fields.
		/// </summary>
		public byte[] StartNewOrder()
		{
			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)DelphiOcsCommands.Clear);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// Writes five fields, quantity:description:price:sequence number:tax. Encoding.ASCII turns
		/// any non-ASCII character in the name into '?', and a null DisplayName makes GetBytes
		/// throw.
		/// </summary>
		public byte[] AddOrderItem(UserSession session, OrderItem orderItem)
		{
			// The decimal quantity is cast to int, which truncates toward zero, so 2.5 is sent as
			// "2".
			var qty = Encoding.ASCII.GetBytes(((int)orderItem.Quantity).ToString());
			var desc = Encoding.ASCII.GetBytes(orderItem.DisplayName);
			var price = orderItem.ExtendedPrice;
			//load price for non priced combo / meal components
			if (orderItem.MenuItemType == MenuItemType.MealComponentThreshold && orderItem.ExtendedPrice == decimal.Zero)
			{
				// A meal component with a zero extended price shows its base price instead, so
				// ExtendedPrice 0 and BasePrice 1.50 are sent as "1.50".
				price = orderItem.BasePrice;
			}
			// The fixed "0.00" format with the invariant culture always gives a '.' separator and
			// two decimals, so 12.5 becomes "12.50".
			var p = Encoding.ASCII.GetBytes(((double)price).ToString("0.00", CultureInfo.InvariantCulture));
			var id = Encoding.ASCII.GetBytes(orderItem.OrderItemSequenceNumber.ToString());
			// The tax field is always the constant "0".
			var tax = Encoding.ASCII.GetBytes("0");

			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)DelphiOcsCommands.OrderItem);
				memoryStream.Write(qty, 0, qty.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(desc, 0, desc.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(p, 0, p.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(id, 0, id.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(tax, 0, tax.Length);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// A missing ExternalCode gives "0", and codes above 2000 are capped, so 2500 gives "2000"
		/// while 150 stays "150".
		/// </summary>
		private static string GetItemCode(OrderItem orderItem)
		{
			var result = 0;

			if (orderItem.ExternalCode.HasValue)
			{
				result = orderItem.ExternalCode <= 2000 ? orderItem.ExternalCode.Value : 2000;
			}

			return result.ToString();
		}

		/// <summary>
		/// Caps the serving option's code at 2000 in the same way as GetItemCode.
		/// </summary>
		private static string GetServingOptionItemCode(OrderItemServingOption servingOption)
		{
			var itemCode = servingOption.ExternalCode <= 2000 ? servingOption.ExternalCode : 2000;

			return itemCode.ToString();
		}

		private static string GetComponentItemCode(OrderItemComponent component)
		{
			// Unlike GetItemCode, a missing code maps to 2000 here, not to 0.
			var compExternalCode = (!component.ExternalCode.HasValue || component.ExternalCode.Value > 2000) ? 2000 : component.ExternalCode.Value;

			return compExternalCode.ToString();
		}

		/// <summary>
		/// Wraps the component in a modifier with quantity 0, the parent item's code as ItemCode
		/// and the component's index as ModifierCode.
		/// </summary>
		public byte[] AddItemComponent(int orderItemExternalCode, int componentIndex, OrderItemComponent orderItemComponent)
		{
			var d = new DelphiOrderItemModifier
			{
				Description = orderItemComponent.Name,
				Price = (double)orderItemComponent.Price,
				ItemCode = orderItemExternalCode,
				ModifierCode = componentIndex.ToString(),
				Quantity = 0
			};

			return AddOrderItemModifier(d);
		}

		/// <summary>
		/// Same layout as AddItemComponent, but the serving option's own index becomes the modifier
		/// code.
		/// </summary>
		public byte[] AddItemServingOption(int orderItemExternalCode, int servingOptionIndex, OrderItemServingOption orderItemServingOption)
		{

			var d = new DelphiOrderItemModifier
			{
				Description = orderItemServingOption.Name,
				Price = (double)orderItemServingOption.Price,
				ItemCode = orderItemExternalCode,
				ModifierCode = servingOptionIndex.ToString(),
				Quantity = 0
			};

			return AddOrderItemModifier(d);
		}

		/// <summary>
		/// The modifier code is the component index, so every serving option on one component gets
		/// the same modifier code.
		/// </summary>
		public byte[] AddComponentServingOption(int orderItemExternalCode, int componentIndex, OrderItemServingOption orderItemServingOption)
		{
			var d = new DelphiOrderItemModifier
			{
				Description = orderItemServingOption.Name,
				Price = (double)orderItemServingOption.Price,
				ItemCode = orderItemExternalCode,
				ModifierCode = componentIndex.ToString(),
				Quantity = 0
			};

			return AddOrderItemModifier(d);
		}

		/// <summary>
		/// Writes six fields, quantity:description:price:item code:modifier code:tax. For example,
		/// quantity 0, "Extra Cheese", price 0.5, item 42 and index 3 give "0:Extra
		/// Cheese:0.50:42:3:0".
		/// </summary>
		public byte[] AddOrderItemModifier(DelphiOrderItemModifier orderItemModifier)
		{
			var qty = Encoding.ASCII.GetBytes(orderItemModifier.Quantity.ToString(CultureInfo.InvariantCulture));
			var desc = Encoding.ASCII.GetBytes(orderItemModifier.Description);
			var price = Encoding.ASCII.GetBytes(orderItemModifier.Price.ToString("0.00", CultureInfo.InvariantCulture));
			var mCode = Encoding.ASCII.GetBytes(orderItemModifier.ItemCode.ToString());
			var attrCode = Encoding.ASCII.GetBytes(orderItemModifier.ModifierCode.ToString());
			var tax = Encoding.ASCII.GetBytes("0");

			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)DelphiOcsCommands.OrderItemModifier);
				memoryStream.Write(qty, 0, qty.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(desc, 0, desc.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(price, 0, price.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(mCode, 0, mCode.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(attrCode, 0, attrCode.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(tax, 0, tax.Length);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// Writes three fields, description:amount:sequence number, with no quantity field. Removal
		/// sends the same sequence number with a zero amount.
		/// </summary>
		public byte[] AddRemoveOrderDiscount(OrderAdjustment orderAdjustment, bool isAdd = true)
		{
			//just add name and negative amount (no Qty) "-10"
			var desc = Encoding.ASCII.GetBytes(orderAdjustment.AdjustmentReasonDescription);
			// The total adjustment is negated, so 2.50 applied with quantity 2 is sent as "-5.00".
			// When removing, the amount is 0 and formats as "0.00".
			var amount = isAdd ? (double)(orderAdjustment.AppliedAdjustmentAmount * orderAdjustment.Quantity * -1) : 0;
			var price = Encoding.ASCII.GetBytes(amount.ToString("0.00", CultureInfo.InvariantCulture));
			var id = Encoding.ASCII.GetBytes(orderAdjustment.OrderAdjustmentSequenceNumber.ToString());

			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)DelphiOcsCommands.OrderTotalAdjustment);
				memoryStream.Write(desc, 0, desc.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(price, 0, price.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(id, 0, id.Length);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// Uses the same OrderTotalAdjustment command and three-field layout as discounts, but the
		/// amount stays positive.
		/// </summary>
		public byte[] AddRemoveCheckGratuity(CheckGratuity checkGratuity, bool isAdd = true)
		{
			var desc = Encoding.ASCII.GetBytes(checkGratuity.Name);
			var amount = isAdd ? (double)(checkGratuity.GratuityAmount) : 0;
			// No fixed format here, unlike the discount, so 5 is sent as "5" and 5.5 as "5.5".
			var price = Encoding.ASCII.GetBytes(amount.ToString(CultureInfo.InvariantCulture));
			var id = Encoding.ASCII.GetBytes(checkGratuity.CheckGratuitySequenceNumber.ToString());

			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)DelphiOcsCommands.OrderTotalAdjustment);
				memoryStream.Write(desc, 0, desc.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(price, 0, price.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(id, 0, id.Length);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// Sends subtotal:tax:total:"0.00". The total covers the current order plus every read-only
		/// check, with their gratuities and gratuity tax included.
		/// </summary>
		public byte[] ShowOrderTotal(UserSession session)
		{
			// GetCheckGratuities builds a new list on each call, so the amount and tax sums each
			// walk the check list again.
			var gratuityTotal = GetCheckGratuities(session).Sum(cg => cg.GratuityAmount);
			var gratuityTax = GetCheckGratuities(session).Sum(cg => cg.GratuityTaxAmount);
			var subTotal = GetSessionSubTotal(session) + gratuityTotal;
			
			// Tax adds the current order items' TaxOwed, each read-only check's TaxOwed and the
			// gratuity tax. For example, 1.20 + 0.60 + 0.10 gives 1.90, and with a subtotal of
			// 17.00 the total is 18.90.
			var tax = session.Order.OrderItems.Sum(c => c.TaxOwed) + session.GetReadOnlyCheckList().Sum(c => c.TaxOwed) + gratuityTax;			
			var total = subTotal + tax;
			// The default double formatting drops trailing zeros, so a subtotal of 17.00 is sent
			// as "17", not "17.00".
			var subTotalBytes = Encoding.ASCII.GetBytes(((double)subTotal).ToString(CultureInfo.InvariantCulture));
			var taxBytes = Encoding.ASCII.GetBytes(((double)tax).ToString(CultureInfo.InvariantCulture));
			var totalBytes = Encoding.ASCII.GetBytes(((double)total).ToString(CultureInfo.InvariantCulture));
			// The fourth field is always the constant "0.00".
			var id = Encoding.ASCII.GetBytes("0.00");

			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				//SendOrderTotals
				memoryStream.WriteByte((byte)DelphiOcsCommands.OrderTotals);
				memoryStream.Write(subTotalBytes, 0, subTotalBytes.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(taxBytes, 0, taxBytes.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(totalBytes, 0, totalBytes.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(id, 0, id.Length);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// The only field is the sequence number that AddOrderItem sent as the item's id.
		/// </summary>
		public byte[] DeleteItem(OrderItem orderItem)
		{
			var id = Encoding.ASCII.GetBytes(orderItem.OrderItemSequenceNumber.ToString());

			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)DelphiOcsCommands.DeleteOrderItem);
				memoryStream.Write(id, 0, id.Length);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// The command byte is the literal 16. The sequence number digits are followed directly,
		/// with no colon, by the four raw bytes of the int 1 in the machine's byte order (01 00 00
		/// 00 on little-endian).
		/// </summary>
		public byte[] DeleteModifier(OrderItem orderItem, OrderItemServingOption servingOption)
		{
			var id = Encoding.ASCII.GetBytes(orderItem.OrderItemSequenceNumber.ToString());
			var itemCode = BitConverter.GetBytes(1);

			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)16);
				memoryStream.Write(id, 0, id.Length);
				memoryStream.Write(itemCode, 0, itemCode.Length);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// A bare CancelOrder command with no payload.
		/// </summary>
		public byte[] CancelOrder()
		{
			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)DelphiOcsCommands.CancelOrder);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// A bare ClearOrderData command with no payload.
		/// </summary>
		public byte[] ClearOrderCommand()
		{
			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)DelphiOcsCommands.ClearOrderData);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// A bare ClosePayment command with no payload.
		/// </summary>
		public byte[] EndOrderCommand()
		{
			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)DelphiOcsCommands.ClosePayment);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// Writes the fixed mode field "5", a colon, and then the message as ASCII without
		/// escaping, so a colon inside the message is written as it stands.
		/// </summary>
		public byte[] DisplayMessageCommand(string message)
		{
			var mode = Encoding.ASCII.GetBytes("5");
			var msg = Encoding.ASCII.GetBytes(message);
			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte((byte)2);
				memoryStream.WriteByte((byte)DelphiOcsCommands.ScrollingMessage);
				memoryStream.Write(mode, 0, mode.Length);
				memoryStream.Write(delimiter, 0, delimiter.Length);
				memoryStream.Write(msg, 0, msg.Length);
				memoryStream.WriteByte((byte)3);
				return memoryStream.ToArray();
			}
		}

		public byte[] GetOcsStatusCommand()
		{
			// The status request is the two ASCII characters "TS" inside the frame, with no
			// DelphiOcsCommands byte.
			var response = Encoding.ASCII.GetBytes("TS");

			using (var memoryStream = new MemoryStream())
			{
				memoryStream.WriteByte(2);
				memoryStream.Write(response, 0, response.Length);
				memoryStream.WriteByte(3);
				return memoryStream.ToArray();
			}
		}
				
		/// <summary>
		/// Puts the current order's items into a temporary Check and lets UpdateSubtotal work out
		/// its ExtendedSubTotal. It then adds the ExtendedSubTotal of each read-only check.
		/// </summary>
		private decimal GetSessionSubTotal(UserSession session)
		{
			var order = new Check();
			order.OrderItems.AddRange(session.Order.OrderItems);
			order.UpdateSubtotal();
			return order.ExtendedSubTotal + session.GetReadOnlyCheckList().Sum(c => c.ExtendedSubTotal);
		}

		private List<CheckGratuity> GetCheckGratuities(UserSession session)
		{
			// Collects gratuities only from the read-only checks, flattened into one list.
			return session.GetReadOnlyCheckList().SelectMany(check => (check).CheckGratuities).ToList();
		}
	}
}
