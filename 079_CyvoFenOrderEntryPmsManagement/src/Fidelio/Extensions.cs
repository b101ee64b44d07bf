using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio
{
    /// <summary>
    /// Extensions for fidelio
    /// </summary>
    static class Extensions
    {
        #region Public Methods

        /// <summary>
        /// Gets the data member dictionary from DataContract annotated classes that can be used as a flat field string format
        /// </summary>
        /// <param name="type">the type of DataContract annotated class</param>
        /// <returns>a dictionary of names to PropertyInfo</returns>
        public static Dictionary<string, PropertyInfo> GetDataMembersDictionary(this Type type)
        {
            Dictionary<string, PropertyInfo> fieldDictionary = new Dictionary<string, PropertyInfo>();
            // Only public properties are seen; public properties without DataMember are skipped.
            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo property in properties)
            {
                DataMemberAttribute attribute = property.GetCustomAttribute<DataMemberAttribute>();
                if (attribute != null) //if is not a DataMemeber, then its not a field
                {
                    // An explicit DataMember Name wins over the property name, so keys match the
                    // serialized field names.
                    string key = string.IsNullOrEmpty(attribute.Name) ? property.Name : attribute.Name;
                    // Add throws ArgumentException on a duplicate key, e.g. when two DataMember
                    // attributes share a Name, or one Name equals another member's property name.
                    fieldDictionary.Add(key, property);
                }
            }
            return fieldDictionary;
        }

        /// <summary>
        /// Replaces all STX/ETX/FS with string representations of characters to make log output human readable
        /// </summary>
        /// <param name="bytes">array of bytes to make readable</param>
        /// <returns>array of human readable byte strings</returns>
        public static IEnumerable<string> ToReadableFieldStrings(this Byte[] bytes)
        {
            // Markers are replaced before splitting on the 0x1F separator; bytes above 127 decode
            // as '?', and empty fields are dropped.
            return Encoding.ASCII.GetString(bytes)
                        .Replace(FidelioFormatter.STX_STRING, "<STX>")
                        .Replace(FidelioFormatter.ETX_STRING, "<ETX>")
                        .Replace(FidelioFormatter.FS_STRING, "<FS>")
                        .Split(new[] { '\u001F' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Fidelio is a schema that uses suffixed field names that start at 1 that we will use to
        /// determine the print and seat number.
        /// </summary>
        /// <param name="name">the name of the field, where the fourth character is the number</param>
        /// <returns>a zero based index into the PrintNumbers field</returns>
        public static int GetZeroBasedIndexFromName(this string name)
        {
            // Names of three characters or fewer map to index 0.
            int index = 0;
            if (name.Length > 3)
            {
                // Only the fourth character is read, so it must be a single digit: "Prn3" gives 2,
                // "Prn12" gives 0, a digit 0 gives -1, and a non-digit throws FormatException.
                index = Convert.ToInt32(name[3].ToString()) - 1;
            }
            return index;
        }

        /// <summary>
        /// returns wether the given check has payments that have been captured.
        /// </summary>
        /// <param name="check">check to check for captured payments</param>
        /// <returns>whether this check has captured payments</returns>
        public static bool HasCapturedPayments(this Check check)
        {
            // Refunded payments count as captured too; an empty payment list gives false.
            return check.AppliedPayments.Any(p => p.TransactionStatus == TransactionState.Captured || p.TransactionStatus == TransactionState.Refunded);
        }

        /// <summary>
        /// returns if the payment is actually a tip adjustment
        /// </summary>
        /// <param name="payment">payment to check for tip adjustment</param>
        /// <returns>whether this tip is to be adjusted</returns>
        public static bool IsTipAdjustment(this Payment payment)
        {
            // A zero amount with a nonzero tip, negative tips included, marks a tip-only
            // adjustment.
            return payment.Amount == 0 && payment.TipAmount != 0;
        }

        /// <summary>
        /// iterate through all the relevant fields and subtotals of this check, makes them all zero
        /// </summary>
        /// <param name="check">check to set the subtotals fields to zero in</param>
        public static void SetCheckValuesToZero(this Check check)
        {
            // The check is changed in place; only gratuities and the item-level prices,
            // adjustments and taxes below are zeroed, and other check fields keep their values.
            check.CheckGratuities.ForEach(g =>
            {
                g.GratuityAmount = 0;
            });
            foreach (OrderItem orderItem in check.OrderItems)
            {
                orderItem.AdjustedPrice = 0;
                orderItem.BasePrice = 0;
                orderItem.ExtendedAdjustedPrice = 0;
                orderItem.ExtendedPrice = 0;
                orderItem.OrderedPrice = 0;
                orderItem.Price = 0;
                orderItem.TaxablePrice = 0;
                orderItem.Tax = 0;
                orderItem.OrderItemAdjustments.ForEach(a =>
                {
                    a.ExtendedAppliedAdjustmentAmount = 0;
                });
                orderItem.Taxes.ForEach(t =>
                {
                    t.Owed = 0;
                    t.Tax = 0;
                });
            }
        }

        /// <summary>
        /// iterate through all the relevant fields and subtotals of this check, makes them all negative
        /// </summary>
        /// <param name="check">check to set the subtotals fields to negative in</param>
        public static void NegateCheckValues(this Check check)
        {
            // Negating twice restores the original values, and zero amounts stay zero.
            check.CheckGratuities.ForEach(g =>
            {
                g.GratuityAmount *= -1;
            });
            foreach (OrderItem orderItem in check.OrderItems)
            {
                orderItem.AdjustedPrice *= -1;
                orderItem.BasePrice *= -1;
                orderItem.ExtendedAdjustedPrice *= -1;
                orderItem.ExtendedPrice *= -1;
                orderItem.OrderedPrice *= -1;
                orderItem.Price *= -1;
                orderItem.TaxablePrice *= -1;
                orderItem.Tax *= -1;
                orderItem.OrderItemAdjustments.ForEach(a =>
                {
                    a.ExtendedAppliedAdjustmentAmount *= -1;
                });
                orderItem.Taxes.ForEach(t =>
                {
                    t.Owed *= -1;
                    t.Tax *= -1;
                });
            }
        }

        #endregion
    }
}
