/*
 * Contract for vault work: money operations on a vault by id, and storage and lookup of sessions
 * in the vault by site, transaction number, session id or business date.
 */
using System;
using System.Collections.Generic;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Vault;

namespace Renrotec.VaultManagement
{
    public interface IVaultManager
    {
        /// <summary>
        /// Credit and debit also take the user session, which a void does not.
        /// </summary>
        TransactionResult Credit(Guid vaultId, CreditRequest request, UserSession userSession);

        TransactionResult DebitVault(Guid vaultId, DebitRequest request, UserSession userSession);

        TransactionResult VoidVaultTransaction(Guid vaultId, VoidRequest request);

        Vault GetVault(Guid vaultId);

        decimal GetVaultAvailableBalance(Guid vaultId);

        bool AddVaultSession(UserSession session);

        /// <summary>
        /// Overloaded: an int transaction number or a Guid session id finds the same kind of stored
        /// session.
        /// </summary>
        UserSession GetVaultSession(Guid siteId, int transactionId);

        UserSession GetVaultSession(Guid siteId, Guid sessionId);

        List<UserSession> GetVaultSessionsByDate(Guid siteId, DateTime businessDate);

        List<UserSession> GetVaultSessionsByDateRange(Guid siteId, DateTime businessStartDate, DateTime businessEndDate);

        /// <summary>
        /// Has the same parameters as the date range query above, under a separate name for the
        /// view form.
        /// </summary>
        List<UserSession> GetVaultSessionsViewByDateRange(Guid siteId, DateTime businessStartDate, DateTime businessEndDate);

        List<UserSession> GetVaultSessions(Guid siteId);

        int GetVaultSessionCountByDate(Guid siteId, DateTime businessDate);
    }
}
