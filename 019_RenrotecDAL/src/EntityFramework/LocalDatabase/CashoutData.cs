using System;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    /// <summary>
    /// Wrapper of a cashout DTO as stored, binary serialized, in Cashout.CashoutData.
    /// </summary>
    [Serializable]
    public class CashoutData
    {
        public CashoutData(Renrotec.DAL.DTO.MoneyManagement.Cashout cashout)
        {
            Cashout = cashout;
        }

        public Renrotec.DAL.DTO.MoneyManagement.Cashout Cashout { get; set; }
    }
}
