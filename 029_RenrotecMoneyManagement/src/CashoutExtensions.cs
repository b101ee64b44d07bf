using System;
using System;
using Renrotec.DAL.EntityFramework;
using Renrotec.MoneyManagement.Interfaces;
using System.Transactions;
using Renrotec.DAL;
using Renrotec.TransactionManagement.Interfaces;
using Renrotec.Common;
using Renrotec.Common.Utilities;
using Renrotec.TransactionManagement;
using Renrotec.DrawerManagement.Interfaces;
using Renrotec.SessionManagement.Interfaces;
using Renrotec.DAL.Enumerations;
using Renrotec.MessageManagement.Interfaces;
using Renrotec.MessageManagement;
namespace Renrotec.MoneyManagement
{
    /// <summary>
    /// Extension methods that change a Cashout in memory only; nothing here saves to the database,
    /// so the caller must persist the entity.
    /// </summary>
    public static class CashoutExtensions
    {
        public static void UpdateCashoutData(this Cashout cashout, byte[] data)
        {
            cashout.CashoutData = data;
            // Local time, not UTC, so stored timestamps follow the machine's time zone.
            cashout.LastModifiedDateTime = DateTime.Now;            
        }
    }
}
