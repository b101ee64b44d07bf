using System;
using System.Collections.Generic;
using System.Linq;

namespace CyvoFen.Core.DTO.Data
{
    /// <summary>
    /// Where a delivery order goes: the customer's name, address, phone numbers and notes.
    /// </summary>
    [Serializable]
    public class DeliveryInformation
    {
        private const char MaskChar = '*';

        public DeliveryInformation()
        {
            PhoneNumbers = new Dictionary<string, string>();
            Notes = new List<string>();
        }

        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public Dictionary<string, string> PhoneNumbers { get; set; }
        public List<string> Notes { get; set; }

        /// <summary>
        /// Keeps the first character of each word of an address and masks the rest.
        /// </summary>
        public string MaskAddress(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return string.Join(" ", value.Split(' ').Select(w => w.Length <= 1 ? w : w[0] + new string(MaskChar, w.Length - 1)));
        }

        public string MaskWholeString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return new string(MaskChar, value.Length);
        }
    }
}
