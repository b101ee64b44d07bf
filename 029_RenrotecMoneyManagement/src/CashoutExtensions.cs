/*
 * Provides an extension method that replaces a cashout's data bytes and stamps its modification
 * time with the local clock.
 */
using System;
using System;
using Renrotec.DAL.EntityFramework;
using System.Transactions;
using Renrotec.DAL;
using Renrotec.Common;
using Renrotec.Common.Utilities;
using Renrotec.TransactionManagement;
namespace Renrotec.MoneyManagement
{
    public static class CashoutExtensions
    {
        public static void UpdateCashoutData(this Cashout cashout, byte[] data)
        {
            // The caller's array is stored by reference, so later edits to it also change the
            // cashout's data.
            cashout.CashoutData = data;
            cashout.LastModifiedDateTime = DateTime.Now;            
        }
    }
}
