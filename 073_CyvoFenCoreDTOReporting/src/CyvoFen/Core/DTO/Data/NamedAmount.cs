using System;

namespace CyvoFen.Core.DTO.Data
{
    /// <summary>
    /// An amount printed on a receipt under its display name (a gratuity, a tax).
    /// </summary>
    [Serializable]
    public class NamedAmount
    {
        public NamedAmount() { }

        public NamedAmount(string displayName, decimal amount)
        {
            DisplayName = displayName;
            Amount = amount;
        }

        public string DisplayName { get; set; }

        public decimal Amount { get; set; }
    }
}
