using System;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Roles;
using CyvoFen.Toolbox;

namespace Renrotec.MemberManagement
{
    /// <summary>
    /// Command that captures properties needed for the /account/activate service call.
    /// </summary>
    public class ActivateOnlyCommand
    {
        /// <summary>
        /// Unique, client generated identifier that is used for the transactions.
        /// </summary>
        public Guid TransactionId
        {
            get;
            // The setter is private, so the id can only come from the constructor and cannot be
            // swapped after creation.
            private set;
        }

        /// <summary>
        /// The user that is executing the action and will be stamped on all actions taken on the server.
        /// </summary>
        public User User
        {
            get;
            set;
        }

        /// <summary>
        /// Either a card swipe or the card number.
        /// </summary>
        public Union<string, PaymentCardSwipe> CardNumberOrSwipe
        {
            get;
            set;
        }

        public ActivateOnlyCommand()
        {
            // A fresh identifier is made per command, so one command object stands for one
            // transaction; reusing it for a second call repeats the same transaction id.
            TransactionId = Guid.NewGuid();
        }
    }
}
