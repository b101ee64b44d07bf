using System;
using System.Runtime.Serialization;
using System.Linq;

namespace Renrotec.WebServices.Data
{
    /// <summary>
    /// Respond for GetTipDeclarationForClockOut
    /// </summary>
   [Serializable]
   [DataContract]
    public class GetTipDeclarationForClockOut
    {
       /// <summary>
       /// Sets the defaults
       /// </summary>
        public GetTipDeclarationForClockOut()
        {
            // Defaults give an empty message, no open cashout and a zero-valued tip record, so
            // TipDeclarationInfo is never null on a new instance.
            ValidationMessage = "";
            IsOpenCashout = false;
            TipDeclarationInfo = new TipDeclarationInfo();
        }
        /// <summary>
        /// Validation message
        /// </summary>
        [DataMember]
        public string ValidationMessage { get; set; }
 
        /// <summary>
        /// Is allow Open Cashout
        /// </summary>
        [DataMember]
        public bool IsOpenCashout { get; set; }

        /// <summary>
        /// tip info from table TipDeclarationInfo
        /// </summary>
        [DataMember]
        public TipDeclarationInfo TipDeclarationInfo { get; set; }
    }

    /// <summary>
    /// Respond from GetTipDeclarationForClockOut
    /// </summary>
   [Serializable]
   [DataContract]
    public class TipDeclarationInfo
    {
       /// <summary>
       /// Data sets the defaults
       /// </summary>
       public TipDeclarationInfo()
       {
           // All three amounts start at zero, so an instance that is never filled in reports no
           // tips and no minimum.
           ChargedTip = decimal.Zero;
           TipShare = decimal.Zero;
           MinimumDeclaredTip = decimal.Zero;
       }
        /// <summary>
        /// ChargedTip
        /// </summary>
        [DataMember]
        public decimal ChargedTip{get;set;}

        /// <summary>
        /// TipShare
        /// </summary>
        [DataMember]
        public decimal TipShare { get; set; }

        /// <summary>
        /// MinimumDeclaredTip
        /// </summary>
        [DataMember]
        public decimal MinimumDeclaredTip { get; set; }

    }
}
