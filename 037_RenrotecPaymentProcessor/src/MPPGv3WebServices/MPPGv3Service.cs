/*
 * Declares the MPPGv3 service contract and the data contracts it exchanges. Every operation takes
 * an array of requests and returns an array of responses, so several transactions can travel in
 * one call. The request types here bundle Authentication, a CustomerTransactionID, the transaction
 * input and the data for their kind of card entry; the response types carry a
 * CustomerTransactionID, a MagTranID, a TransactionOutput and possibly an MPPGv3WSFault. Each
 * operation has a blocking and a task-based form bound to the same SOAP action. The data contracts
 * keep unknown elements in ExtensionData, and the enums travel by member name.
 */
namespace Renrotec.PaymentProcessor.MPPGv3WebServices
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    // The MPPGv3 service contract and the data contracts its generated client refers to but does
    // not hold, written from what the Magensa adapter sends and reads.

    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.magensa.net/MPPGv3/", ConfigurationName="MPPGv3WebServices.IMPPGv3Service")]
    public interface IMPPGv3Service
    {
        /// <summary>
        /// One ProcessCardSwipeRequest per transaction goes in the array; a service-level failure
        /// declared by the fault contract arrives as a FaultException&lt;MPPGv3WSFault&gt; instead
        /// of a reply.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessCardSwipe", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessCardSwipeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MPPGv3WSFault), Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessCardSwipeMPPGv3WSFaultFault", Name="MPPGv3WSFault", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
        ProcessCardSwipeResponse[] ProcessCardSwipe(ProcessCardSwipeRequest[] ProcessCardSwipeRequests);

        /// <summary>
        /// Sharing Action and ReplyAction with ProcessCardSwipe makes WCF treat both as one
        /// operation; callers choose the blocking or the awaitable form.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessCardSwipe", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessCardSwipeResponse")]
        System.Threading.Tasks.Task<ProcessCardSwipeResponse[]> ProcessCardSwipeAsync(ProcessCardSwipeRequest[] ProcessCardSwipeRequests);

        /// <summary>
        /// Each request carries its reader data in an EMVSREDInput, and each reply adds an
        /// EMVSREDOutput next to the usual TransactionOutput.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessEMVSRED", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessEMVSREDResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MPPGv3WSFault), Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessEMVSREDMPPGv3WSFaultFault", Name="MPPGv3WSFault", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
        ProcessEMVSREDResponse[] ProcessEMVSRED(ProcessEMVSREDRequest[] ProcessEMVSREDRequests);

        /// <summary>
        /// Awaitable form of ProcessEMVSRED, bound to the same action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessEMVSRED", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessEMVSREDResponse")]
        System.Threading.Tasks.Task<ProcessEMVSREDResponse[]> ProcessEMVSREDAsync(ProcessEMVSREDRequest[] ProcessEMVSREDRequests);

        /// <summary>
        /// These requests carry no card data of their own; ReferenceIDTransactionInput names a
        /// transaction id in ReferenceTransactionID instead.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessReferenceID", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessReferenceIDResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MPPGv3WSFault), Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessReferenceIDMPPGv3WSFaultFault", Name="MPPGv3WSFault", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
        ProcessReferenceIDResponse[] ProcessReferenceID(ProcessReferenceIDRequest[] ProcessReferenceIDRequests);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessReferenceID", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessReferenceIDResponse")]
        System.Threading.Tasks.Task<ProcessReferenceIDResponse[]> ProcessReferenceIDAsync(ProcessReferenceIDRequest[] ProcessReferenceIDRequests);

        /// <summary>
        /// ProcessManualEntryRequest has no card-input member, so beyond Authentication and its id
        /// everything it sends travels in TransactionInput and the two key-value arrays.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessManualEntry", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessManualEntryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MPPGv3WSFault), Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessManualEntryMPPGv3WSFaultFault", Name="MPPGv3WSFault", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
        ProcessManualEntryResponse[] ProcessManualEntry(ProcessManualEntryRequest[] ProcessManualEntryRequests);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessManualEntry", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessManualEntryResponse")]
        System.Threading.Tasks.Task<ProcessManualEntryResponse[]> ProcessManualEntryAsync(ProcessManualEntryRequest[] ProcessManualEntryRequests);

        /// <summary>
        /// Token requests send a Token string in place of card input; TransactionOutput also has a
        /// Token field.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessToken", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MPPGv3WSFault), Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessTokenMPPGv3WSFaultFault", Name="MPPGv3WSFault", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
        ProcessTokenResponse[] ProcessToken(ProcessTokenRequest[] ProcessTokenRequests);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessToken", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessTokenResponse")]
        System.Threading.Tasks.Task<ProcessTokenResponse[]> ProcessTokenAsync(ProcessTokenRequest[] ProcessTokenRequests);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessEncryptedManualEntry", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessEncryptedManualEntryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MPPGv3WSFault), Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessEncryptedManualEntryMPPGv3WSFaultFault", Name="MPPGv3WSFault", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
        ProcessEncryptedManualEntryResponse[] ProcessEncryptedManualEntry(ProcessEncryptedManualEntryRequest[] ProcessEncryptedManualEntryRequests);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessEncryptedManualEntry", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessEncryptedManualEntryResponse")]
        System.Threading.Tasks.Task<ProcessEncryptedManualEntryResponse[]> ProcessEncryptedManualEntryAsync(ProcessEncryptedManualEntryRequest[] ProcessEncryptedManualEntryRequests);

        /// <summary>
        /// Its reply type carries a CardSwipeOutput, the same card description the swipe reply
        /// returns.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessKeyPadEntry", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessKeyPadEntryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MPPGv3WSFault), Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessKeyPadEntryMPPGv3WSFaultFault", Name="MPPGv3WSFault", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
        ProcessKeyPadEntryResponse[] ProcessKeyPadEntry(ProcessKeyPadEntryRequest[] ProcessKeyPadEntryRequests);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessKeyPadEntry", ReplyAction="http://www.magensa.net/MPPGv3/IMPPGv3Service/ProcessKeyPadEntryResponse")]
        System.Threading.Tasks.Task<ProcessKeyPadEntryResponse[]> ProcessKeyPadEntryAsync(ProcessKeyPadEntryRequest[] ProcessKeyPadEntryRequests);
    }

    [DataContract(Name="Authentication", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class Authentication : object, IExtensibleDataObject
    {
        /// <summary>
        /// ExtensionData keeps any elements received that this class does not declare, so they
        /// survive a read and re-send; it is not itself a data member.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// The credentials are repeated in every request type here; the property names are the wire
        /// names, so renaming one breaks the exchange.
        /// </summary>
        [DataMember]
        public string CustomerCode { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Password { get; set; }
    }

    [DataContract(Name="TransactionInput", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class TransactionInput : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Amount goes out as a decimal, while the amount in TransactionOutput comes back as a
        /// double.
        /// </summary>
        [DataMember]
        public decimal Amount { get; set; }

        [DataMember]
        public string ProcessorName { get; set; }

        /// <summary>
        /// Sent by member name, such as SALE, not as a number.
        /// </summary>
        [DataMember]
        public TransactionType TransactionType { get; set; }

        /// <summary>
        /// Open-ended name and value pairs, serialized as a sequence of key and value elements, so
        /// extra parameters need no contract change.
        /// </summary>
        [DataMember]
        public KeyValuePair<string, string>[] TransactionInputDetails { get; set; }
    }

    [DataContract(Name="ReferenceIDTransactionInput", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ReferenceIDTransactionInput : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        [DataMember]
        public string ProcessorName { get; set; }

        /// <summary>
        /// ReferenceTransactionID is the only member this class adds to the TransactionInput shape;
        /// no inheritance links the two, so they are separate types on the wire.
        /// </summary>
        [DataMember]
        public string ReferenceTransactionID { get; set; }

        [DataMember]
        public TransactionType TransactionType { get; set; }

        [DataMember]
        public KeyValuePair<string, string>[] TransactionInputDetails { get; set; }
    }

    [DataContract(Name="TransactionOutput", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class TransactionOutput : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string AuthCode { get; set; }

        /// <summary>
        /// Null when the service omits the amount; as a double it is a binary floating value, so
        /// converting it to decimal can show rounding.
        /// </summary>
        [DataMember]
        public double? AuthorizedAmount { get; set; }

        /// <summary>
        /// Missing from a reply, this reads as false, so such a reply looks declined.
        /// </summary>
        [DataMember]
        public bool IsTransactionApproved { get; set; }

        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public string TransactionID { get; set; }

        [DataMember]
        public string TransactionMessage { get; set; }

        /// <summary>
        /// Status and message are free text; only IsTransactionApproved is a typed yes or no.
        /// </summary>
        [DataMember]
        public string TransactionStatus { get; set; }

        [DataMember]
        public KeyValuePair<string, string>[] TransactionOutputDetails { get; set; }
    }

    [DataContract(Name="EncryptedCardSwipe", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class EncryptedCardSwipe : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Every swipe field is a plain string; the contract neither parses nor checks them.
        /// </summary>
        [DataMember]
        public string KSN { get; set; }

        [DataMember]
        public string MagnePrint { get; set; }

        [DataMember]
        public string MagnePrintStatus { get; set; }

        [DataMember]
        public string Track1 { get; set; }

        [DataMember]
        public string Track2 { get; set; }

        [DataMember]
        public string Track3 { get; set; }
    }

    [DataContract(Name="CardSwipeInput", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class CardSwipeInput : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// A null EncryptedCardSwipe is still written, as a nil element.
        /// </summary>
        [DataMember]
        public EncryptedCardSwipe EncryptedCardSwipe { get; set; }
    }

    [DataContract(Name="CardSwipeOutput", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class CardSwipeOutput : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string CardID { get; set; }

        /// <summary>
        /// IsReplay and MagnePrintScore are strings, not a bool or a number, so callers compare
        /// text.
        /// </summary>
        [DataMember]
        public string IsReplay { get; set; }

        [DataMember]
        public string MagnePrintScore { get; set; }

        /// <summary>
        /// The reply can carry the full PAN next to its last four digits and the expiration date.
        /// </summary>
        [DataMember]
        public string PAN { get; set; }

        [DataMember]
        public string PANLast4 { get; set; }

        [DataMember]
        public string CardName { get; set; }

        [DataMember]
        public string ExpirationDate { get; set; }
    }

    [DataContract(Name="EMVSREDInput", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class EMVSREDInput : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string EMVSREDData { get; set; }

        [DataMember]
        public string EncryptionType { get; set; }

        [DataMember]
        public string KSN { get; set; }

        /// <summary>
        /// An int that reads as 0 when not set.
        /// </summary>
        [DataMember]
        public int NumberOfPaddedBytes { get; set; }

        /// <summary>
        /// Travels by name: MagStripe, EMV or Contactless.
        /// </summary>
        [DataMember]
        public PaymentMode PaymentMode { get; set; }
    }

    [DataContract(Name="EMVSREDOutput", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class EMVSREDOutput : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Extra output as name and value pairs, alongside the card id and PAN.
        /// </summary>
        [DataMember]
        public KeyValuePair<string, string>[] AdditionalOutputData { get; set; }

        [DataMember]
        public string CardID { get; set; }

        [DataMember]
        public string PAN { get; set; }
    }

    [DataContract(Name="MPPGv3WSFault", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class MPPGv3WSFault : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This type appears both as the declared SOAP fault of the blocking operations and as a
        /// member of each response type here, so a caller checks the exception and the member.
        /// </summary>
        [DataMember]
        public string FaultCode { get; set; }

        [DataMember]
        public string FaultReason { get; set; }

        /// <summary>
        /// MagTranID also sits on every response type here.
        /// </summary>
        [DataMember]
        public string MagTranID { get; set; }
    }

    [DataContract(Name="ProcessCardSwipeRequest", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessCardSwipeRequest : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Each request type repeats AdditionalRequestData, Authentication and
        /// CustomerTransactionID; no base class shares them.
        /// </summary>
        [DataMember]
        public KeyValuePair<string, string>[] AdditionalRequestData { get; set; }

        [DataMember]
        public Authentication Authentication { get; set; }

        /// <summary>
        /// The response types carry a member of the same name, which lets a caller pair batched
        /// replies with their requests.
        /// </summary>
        [DataMember]
        public string CustomerTransactionID { get; set; }

        [DataMember]
        public CardSwipeInput CardSwipeInput { get; set; }

        [DataMember]
        public TransactionInput TransactionInput { get; set; }
    }

    [DataContract(Name="ProcessCardSwipeResponse", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessCardSwipeResponse : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string CustomerTransactionID { get; set; }

        /// <summary>
        /// A response can carry a fault and an output at once; each is null when the service leaves
        /// it out.
        /// </summary>
        [DataMember]
        public MPPGv3WSFault MPPGv3WSFault { get; set; }

        [DataMember]
        public string MagTranID { get; set; }

        [DataMember]
        public TransactionOutput TransactionOutput { get; set; }

        [DataMember]
        public CardSwipeOutput CardSwipeOutput { get; set; }
    }

    [DataContract(Name="ProcessEMVSREDRequest", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessEMVSREDRequest : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public KeyValuePair<string, string>[] AdditionalRequestData { get; set; }

        [DataMember]
        public Authentication Authentication { get; set; }

        [DataMember]
        public string CustomerTransactionID { get; set; }

        /// <summary>
        /// The EMV request swaps CardSwipeInput for EMVSREDInput and keeps the rest of the request
        /// shape.
        /// </summary>
        [DataMember]
        public EMVSREDInput EMVSREDInput { get; set; }

        [DataMember]
        public TransactionInput TransactionInput { get; set; }
    }

    [DataContract(Name="ProcessEMVSREDResponse", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessEMVSREDResponse : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string CustomerTransactionID { get; set; }

        [DataMember]
        public MPPGv3WSFault MPPGv3WSFault { get; set; }

        [DataMember]
        public string MagTranID { get; set; }

        [DataMember]
        public TransactionOutput TransactionOutput { get; set; }

        [DataMember]
        public EMVSREDOutput EMVSREDOutput { get; set; }
    }

    [DataContract(Name="ProcessReferenceIDRequest", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessReferenceIDRequest : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public KeyValuePair<string, string>[] AdditionalRequestData { get; set; }

        [DataMember]
        public Authentication Authentication { get; set; }

        [DataMember]
        public string CustomerTransactionID { get; set; }

        /// <summary>
        /// This member is a ReferenceIDTransactionInput, not a TransactionInput, although its wire
        /// name is the same.
        /// </summary>
        [DataMember]
        public ReferenceIDTransactionInput TransactionInput { get; set; }
    }

    [DataContract(Name="ProcessReferenceIDResponse", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessReferenceIDResponse : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string CustomerTransactionID { get; set; }

        [DataMember]
        public MPPGv3WSFault MPPGv3WSFault { get; set; }

        [DataMember]
        public string MagTranID { get; set; }

        [DataMember]
        public TransactionOutput TransactionOutput { get; set; }
    }

    [DataContract(Name="ProcessTokenRequest", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessTokenRequest : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public KeyValuePair<string, string>[] AdditionalRequestData { get; set; }

        [DataMember]
        public Authentication Authentication { get; set; }

        [DataMember]
        public string CustomerTransactionID { get; set; }

        /// <summary>
        /// The token stands where other requests put card input.
        /// </summary>
        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public TransactionInput TransactionInput { get; set; }
    }

    [DataContract(Name="ProcessTokenResponse", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessTokenResponse : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string CustomerTransactionID { get; set; }

        [DataMember]
        public MPPGv3WSFault MPPGv3WSFault { get; set; }

        [DataMember]
        public string MagTranID { get; set; }

        [DataMember]
        public TransactionOutput TransactionOutput { get; set; }
    }

    [DataContract(Name="ProcessManualEntryRequest", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessManualEntryRequest : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public KeyValuePair<string, string>[] AdditionalRequestData { get; set; }

        [DataMember]
        public Authentication Authentication { get; set; }

        [DataMember]
        public string CustomerTransactionID { get; set; }

        [DataMember]
        public TransactionInput TransactionInput { get; set; }
    }

    [DataContract(Name="ProcessManualEntryResponse", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessManualEntryResponse : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string CustomerTransactionID { get; set; }

        [DataMember]
        public MPPGv3WSFault MPPGv3WSFault { get; set; }

        [DataMember]
        public string MagTranID { get; set; }

        [DataMember]
        public TransactionOutput TransactionOutput { get; set; }
    }

    [DataContract(Name="ProcessKeyPadEntryResponse", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public partial class ProcessKeyPadEntryResponse : object, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string CustomerTransactionID { get; set; }

        [DataMember]
        public MPPGv3WSFault MPPGv3WSFault { get; set; }

        [DataMember]
        public string MagTranID { get; set; }

        [DataMember]
        public TransactionOutput TransactionOutput { get; set; }

        /// <summary>
        /// Keypad replies share CardSwipeOutput with swipe replies.
        /// </summary>
        [DataMember]
        public CardSwipeOutput CardSwipeOutput { get; set; }
    }

    /// <summary>
    /// Contract enums are written by member name, so renaming a member changes the wire value, and
    /// receiving a name not listed here fails deserialization; the order of members does not matter
    /// on the wire.
    /// </summary>
    [DataContract(Name="TransactionType", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public enum TransactionType
    {
        [EnumMember]
        SALE,
        [EnumMember]
        AUTHORIZE,
        [EnumMember]
        CAPTURE,
        [EnumMember]
        REFUND,
        [EnumMember]
        VOID,
        [EnumMember]
        TOKEN,
        [EnumMember]
        REVERSE
    }

    /// <summary>
    /// Tells the service which way the EMVSREDInput data was captured.
    /// </summary>
    [DataContract(Name="PaymentMode", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public enum PaymentMode
    {
        [EnumMember]
        MagStripe,
        [EnumMember]
        EMV,
        [EnumMember]
        Contactless
    }

    /// <summary>
    /// Travels by name like the other enums: PINKey or DataKey.
    /// </summary>
    [DataContract(Name="KeyVariant", Namespace="http://schemas.datacontract.org/2004/07/MPPGv3WS.Core")]
    public enum KeyVariant
    {
        [EnumMember]
        PINKey,
        [EnumMember]
        DataKey
    }
}
