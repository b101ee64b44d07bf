/*
 * Holds a serializable vault with a Guid identifier and its transaction items. The constructor
 * assigns a fresh random Guid, and the list is created on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Vault
{
    [Serializable]
    [DataContract]
    public class Vault
    {
        private List<TransactionItem> transactionItems;

        [DataMember]
        public Guid VaultId { get; set; }

        [DataMember]
        public List<TransactionItem> TransactionItems
        {
            get
            {
                // Replaces a null list, whether assigned or left by deserialization, so the getter
                // never returns null.
                if (this.transactionItems == null)
                {
                    this.transactionItems = new List<TransactionItem>();
                }

                return this.transactionItems;
            }
            set => this.transactionItems = value;
        }

        public Vault()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.VaultId = Guid.NewGuid();
        }

        public decimal VaultBalance()
        {
            // No items sum to 0; items of 10.5 and -3 give 7.5.
            return this.TransactionItems.Sum(t => t.Amount);
        }
    }
}
