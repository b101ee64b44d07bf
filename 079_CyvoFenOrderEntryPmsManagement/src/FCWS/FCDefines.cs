using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace CyvoFen.OrderEntry.PmsManagement.FCWS
{
    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://fideliocruise.de/")]
    public enum iGuestType    
    {
        /// <remarks/>
        Pax,
        
        /// <remarks/>
        Crew,
        
        /// <remarks/>
        Visitor,
        
        /// <remarks/>
        Group,

        /// <remarks/>
        SystemAccount,

        /// <remarks/>
        Resident,

        /// <remarks/>
        GiftCard,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://fideliocruise.de/")]
    public enum AccountType    
    {

        /// <remarks/>
        All,

        /// <remarks/>
        Passenger,

        /// <remarks/>
        Resident,

        /// <remarks/>
        Crew,

        /// <remarks/>
        Group,

        /// <remarks/>
        Visitor,

        /// <remarks/>
        Systemaccount,

        /// <remarks/>
        Staff,

        /// <remarks/>
        GiftCard,
    }
    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://fideliocruise.de/")]
    public enum iAgeGroup  
    {

        /// <remarks/>
        Adult,

        /// <remarks/>
        YoungAdult,

        /// <remarks/>
        Minor,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://fideliocruise.de/")]
    public enum iItemType    
    {

        /// <remarks/>
        MENUITEM,

        /// <remarks/>
        DISCOUNT,

        /// <remarks/>
        SERVICECHARGE,

        /// <remarks/>
        TENDERMEDIA,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://fideliocruise.de/")]
    public enum PictureSource    
    {

        /// <remarks/>
        NoPictureFound,

        /// <remarks/>
        Unknow,

        /// <remarks/>
        WebCam,

        /// <remarks/>
        RFIDPassport,

        /// <remarks/>
        ScanPassport,

        /// <remarks/>
        GuestHistory,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://fideliocruise.de/", ConfigurationName="FCWS.FidelioSPMSWSSoap")]
    public interface FidelioSPMSWSSoap
    {
        
        // CODEGEN: Generating message contract since the wrapper name (DonotUse) of message DonotUse does not match the default value (DonotUse)
        [System.ServiceModel.OperationContractAttribute(Action="http://fideliocruise.de/DonotUse", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        iItems DonotUse(CPayPoint poPayPoint, PostingDetils poPosting);

        // CODEGEN: Generating message contract since the wrapper name (DonotUse) of message DonotUseResponse does not match the default value (DonotUseResponse)
        [System.ServiceModel.OperationContractAttribute(Action="http://fideliocruise.de/DonotUse", ReplyAction="*")]
        System.Threading.Tasks.Task<iItems> DonotUseAsync(CPayPoint poPayPoint, CyvoFen.OrderEntry.PmsManagement.FCWS.PostingDetils poPosting);
        
        // CODEGEN: Generating message contract since the wrapper name (FidelioSPMSWSMicros) of message FidelioSPMSWSMicrosRequest does not match the default value (FidelioSPMSWSMicros)
        [System.ServiceModel.OperationContractAttribute(Action="http://fideliocruise.de/FidelioSPMSWSMicros", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        CResponseMicros FidelioSPMSWSMicros(string psFunction, string psSessionID, object[] poParam);
        
        // CODEGEN: Generating message contract since the wrapper name (FidelioSPMSWSMicros) of message FidelioSPMSWSMicrosResponse does not match the default value (FidelioSPMSWSMicrosResponse)
        [System.ServiceModel.OperationContractAttribute(Action="http://fideliocruise.de/FidelioSPMSWSMicros", ReplyAction="*")]
        System.Threading.Tasks.Task<CResponseMicros> FidelioSPMSWSMicrosAsync(string psFunction, string psSessionID, object[] poParam);
        
        // CODEGEN: Generating message contract since the wrapper name (FidelioSPMSWSJsonGet) of message FidelioSPMSWSJsonGetRequest does not match the default value (FidelioSPMSWSJsonGet)
        [System.ServiceModel.OperationContractAttribute(Action="http://fideliocruise.de/FidelioSPMSWSJsonGet", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        CResponseJson FidelioSPMSWSJsonGet(string psFunction, string psSessionID, string[] psParam);
        
        // CODEGEN: Generating message contract since the wrapper name (FidelioSPMSWSJsonGet) of message FidelioSPMSWSJsonGetResponse does not match the default value (FidelioSPMSWSJsonGetResponse)
        [System.ServiceModel.OperationContractAttribute(Action="http://fideliocruise.de/FidelioSPMSWSJsonGet", ReplyAction="*")]
        System.Threading.Tasks.Task<CResponseJson> FidelioSPMSWSJsonGetAsync(string psFunction, string psSessionID, string[] psParam);
        
        // CODEGEN: Generating message contract since the wrapper name (FidelioSPMSWSJsonPost) of message FidelioSPMSWSJsonPostRequest does not match the default value (FidelioSPMSWSJsonPost)
        [System.ServiceModel.OperationContractAttribute(Action="http://fideliocruise.de/FidelioSPMSWSJsonPost", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        CResponseJson FidelioSPMSWSJsonPost(string psFunction, string psSessionID, string[] psParam);
        
        // CODEGEN: Generating message contract since the wrapper name (FidelioSPMSWSJsonPost) of message FidelioSPMSWSJsonPostResponse does not match the default value (FidelioSPMSWSJsonPostResponse)
        [System.ServiceModel.OperationContractAttribute(Action="http://fideliocruise.de/FidelioSPMSWSJsonPost", ReplyAction="*")]
        System.Threading.Tasks.Task<CResponseJson> FidelioSPMSWSJsonPostAsync(string psFunction, string psSessionID, string[] psParam);
        
        // CODEGEN: Generating message contract since the wrapper name (FidelioSPMSWSXML) of message FidelioSPMSWSXMLRequest does not match the default value (FidelioSPMSWSXML)
        [System.ServiceModel.OperationContractAttribute(Action="http://fideliocruise.de/FidelioSPMSWSXML", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        CResponseXml FidelioSPMSWSXML(string psFunction, string psSessionID, object[] poParam);
        
        // CODEGEN: Generating message contract since the wrapper name (FidelioSPMSWSXML) of message FidelioSPMSWSXMLResponse does not match the default value (FidelioSPMSWSXMLResponse)
        [System.ServiceModel.OperationContractAttribute(Action="http://fideliocruise.de/FidelioSPMSWSXML", ReplyAction="*")]
        System.Threading.Tasks.Task<CResponseXml> FidelioSPMSWSXMLAsync(string psFunction, string psSessionID, object[] poParam);
    }
}
