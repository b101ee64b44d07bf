using System.Diagnostics;

namespace CyvoFen.OrderEntry.PmsManagement.FCWS
{
    /// <summary>
    /// WCF client for the Fidelio SPMS web service
    /// </summary>
    [DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class FidelioSPMSWSSoapClient : System.ServiceModel.ClientBase<FidelioSPMSWSSoap>, FidelioSPMSWSSoap
    {
        #region Constructor

        /// <summary>
        /// FidelioSPMSWSSoapClient constructor to create instance of the service
        /// </summary>
        public FidelioSPMSWSSoapClient(){ }

        /// <summary>
        /// FidelioSPMSWSSoapClient constructor to create instance of the service
        /// </summary>
        /// <param name="endpointConfigurationName">endpoint Configure Name</param>
        public FidelioSPMSWSSoapClient(string endpointConfigurationName)
            : base(endpointConfigurationName){ }

        /// <summary>
        /// FidelioSPMSWSSoapClient constructor to create instance of the service
        /// </summary>
        /// <param name="endpointConfigurationName">endpoint Configure Name</param>
        /// <param name="remoteAddress">IP address</param>
        public FidelioSPMSWSSoapClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress){ }

        /// <summary>
        /// FidelioSPMSWSSoapClient constructor to create instance of the service
        /// </summary>
        /// <param name="endpointConfigurationName">endpoint Configure Name</param>
        /// <param name="remoteAddress">End point IP address</param>
        public FidelioSPMSWSSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress){ }

        /// <summary>
        /// FidelioSPMSWSSoapClient constructor to create instance of the service
        /// </summary>
        /// <param name="binding">Binding Protocals</param>
        /// <param name="remoteAddress">End point IP Address</param>
        public FidelioSPMSWSSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress){ }

        #endregion

        #region Methods Implementation

        /// <summary>
        /// Donot use method
        /// </summary>
        /// <param name="poPayPoint">pay point</param>
        /// <param name="poPosting">posting details</param>
        /// <returns>will process response</returns>
        public iItems DonotUse(CPayPoint poPayPoint, PostingDetils poPosting)
        {
            return base.Channel.DonotUse(poPayPoint, poPosting);
        }

        /// <summary>
        /// Donot use method asynchronoly
        /// </summary>
        /// <param name="poPayPoint">pay point</param>
        /// <param name="poPosting">posting details</param>
        /// <returns>will process response</returns>
        public System.Threading.Tasks.Task<iItems> DonotUseAsync(CPayPoint poPayPoint, PostingDetils poPosting)
        {
            return base.Channel.DonotUseAsync(poPayPoint, poPosting);
        }

        /// <summary>
        /// FidelioSPMSWSMicros method
        /// </summary>
        /// <param name="psFunction">function name</param>
        /// <param name="psSessionID">session ID</param>
        /// <param name="poParam">posting details</param>
        /// <returns>will process response</returns>
        public CResponseMicros FidelioSPMSWSMicros(string psFunction, string psSessionID, object[] poParam)
        {
            return base.Channel.FidelioSPMSWSMicros(psFunction, psSessionID, poParam);
        }

        /// <summary>
        /// FidelioSPMSWSMicros asynchronoly
        /// </summary>
        /// <param name="psFunction">function name</param>
        /// <param name="psSessionID">session ID</param>
        /// <param name="poParam">posting details</param>
        /// <returns>will process response</returns>
        public System.Threading.Tasks.Task<CResponseMicros> FidelioSPMSWSMicrosAsync(string psFunction, string psSessionID, object[] poParam)
        {
            return base.Channel.FidelioSPMSWSMicrosAsync(psFunction, psSessionID, poParam);
        }

        /// <summary>
        /// FidelioSPMSWSJsonGet method
        /// </summary>
        /// <param name="psFunction">function name</param>
        /// <param name="psSessionID">session ID</param>
        /// <param name="psParam">posting details</param>
        /// <returns>will process response</returns>
        public CResponseJson FidelioSPMSWSJsonGet(string psFunction, string psSessionID, string[] psParam)
        {
            return base.Channel.FidelioSPMSWSJsonGet(psFunction, psSessionID, psParam);
        }

        /// <summary>
        /// FidelioSPMSWSJsonGet method asynchronoly
        /// </summary>
        /// <param name="psFunction">function name</param>
        /// <param name="psSessionID">session ID</param>
        /// <param name="psParam">posting details</param>
        /// <returns>will process response</returns>
        public System.Threading.Tasks.Task<CResponseJson> FidelioSPMSWSJsonGetAsync(string psFunction, string psSessionID, string[] psParam)
        {
            return base.Channel.FidelioSPMSWSJsonGetAsync(psFunction, psSessionID, psParam);
        }

        /// <summary>
        /// FidelioSPMSWSJsonPost method
        /// </summary>
        /// <param name="psFunction">function name</param>
        /// <param name="psSessionID">session ID</param>
        /// <param name="psParam">posting details</param>
        /// <returns>will process response</returns>
        public CResponseJson FidelioSPMSWSJsonPost(string psFunction, string psSessionID, string[] psParam)
        {
            return base.Channel.FidelioSPMSWSJsonPost(psFunction, psSessionID, psParam);
        }

        /// <summary>
        /// FidelioSPMSWSJsonPost method asynchronoly
        /// </summary>
        /// <param name="psFunction">function name</param>
        /// <param name="psSessionID">session ID</param>
        /// <param name="psParam">posting details</param>
        /// <returns>will process response</returns>
        public System.Threading.Tasks.Task<CResponseJson> FidelioSPMSWSJsonPostAsync(string psFunction, string psSessionID, string[] psParam)
        {
            return base.Channel.FidelioSPMSWSJsonPostAsync(psFunction, psSessionID, psParam);
        }

        /// <summary>
        /// FidelioSPMSWSXML method
        /// </summary>
        /// <param name="psFunction">function name</param>
        /// <param name="psSessionID">session ID</param>
        /// <param name="poParam">posting details</param>
        /// <returns>will process response</returns>
        public CResponseXml FidelioSPMSWSXML(string psFunction, string psSessionID, object[] poParam)
        {
            return base.Channel.FidelioSPMSWSXML(psFunction, psSessionID, poParam);
        }

        /// <summary>
        /// FidelioSPMSWSXML method asynchronoly
        /// </summary>
        /// <param name="psFunction">function name</param>
        /// <param name="psSessionID">session ID</param>
        /// <param name="poParam">posting details</param>
        /// <returns>will process response</returns>
        public System.Threading.Tasks.Task<CResponseXml> FidelioSPMSWSXMLAsync(string psFunction, string psSessionID, object[] poParam)
        {
            return base.Channel.FidelioSPMSWSXMLAsync(psFunction, psSessionID, poParam);
        }

        #endregion
    }
}
