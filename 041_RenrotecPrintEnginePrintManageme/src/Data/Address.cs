using System;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// A postal address printed on a receipt.
    /// </summary>
    [Serializable]
    public class Address
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }
}
