namespace Renrotec.PaymentProcessor.Magensa {
    using System.Runtime.Serialization;
    using System.ServiceModel;

    // The MPPG SOAP contract as MPPGSoapClient calls it: one operation per Magensa call, each
    // wrapping its Inputs in a request body and reading its Outputs from the response body.

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace="http://www.magensa.net/", ConfigurationName="Magensa.MPPGSoap")]
    public interface MPPGSoap {

        [OperationContract(Action="http://www.magensa.net/GetPCode10", ReplyAction="*")]
        GetPCode10Response GetPCode10(GetPCode10Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessCS10", ReplyAction="*")]
        ProcessCS10Response ProcessCS10(ProcessCS10Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessDCS10", ReplyAction="*")]
        ProcessDCS10Response ProcessDCS10(ProcessDCS10Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessCS12", ReplyAction="*")]
        ProcessCS12Response ProcessCS12(ProcessCS12Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessDLDVKE10", ReplyAction="*")]
        ProcessDLDVKE10Response ProcessDLDVKE10(ProcessDLDVKE10Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessKE10", ReplyAction="*")]
        ProcessKE10Response ProcessKE10(ProcessKE10Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessKE11", ReplyAction="*")]
        ProcessKE11Response ProcessKE11(ProcessKE11Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessKE12", ReplyAction="*")]
        ProcessKE12Response ProcessKE12(ProcessKE12Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessKEOTP11", ReplyAction="*")]
        ProcessKEOTP11Response ProcessKEOTP11(ProcessKEOTP11Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessME10", ReplyAction="*")]
        ProcessME10Response ProcessME10(ProcessME10Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessME11", ReplyAction="*")]
        ProcessME11Response ProcessME11(ProcessME11Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessPC10", ReplyAction="*")]
        ProcessPC10Response ProcessPC10(ProcessPC10Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessPC11", ReplyAction="*")]
        ProcessPC11Response ProcessPC11(ProcessPC11Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessPC12", ReplyAction="*")]
        ProcessPC12Response ProcessPC12(ProcessPC12Request request);

        [OperationContract(Action="http://www.magensa.net/ProcessTI10", ReplyAction="*")]
        ProcessTI10Response ProcessTI10(ProcessTI10Request request);
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetPCode10Request {
        [MessageBodyMember(Name="GetPCode10", Namespace="http://www.magensa.net/", Order=0)]
        public GetPCode10RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class GetPCode10RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public GetPCode10Inputs GetPCode10_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class GetPCode10Response {
        [MessageBodyMember(Name="GetPCode10Response", Namespace="http://www.magensa.net/", Order=0)]
        public GetPCode10ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class GetPCode10ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public GetPCode10Outputs GetPCode10Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessCS10Request {
        [MessageBodyMember(Name="ProcessCS10", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessCS10RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessCS10RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessCS10Inputs ProcessCS10_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessCS10Response {
        [MessageBodyMember(Name="ProcessCS10Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessCS10ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessCS10ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessCS10Outputs ProcessCS10Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessDCS10Request {
        [MessageBodyMember(Name="ProcessDCS10", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessDCS10RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessDCS10RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessDCS10Inputs ProcessDCS10_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessDCS10Response {
        [MessageBodyMember(Name="ProcessDCS10Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessDCS10ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessDCS10ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessDCS10Outputs ProcessDCS10Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessCS12Request {
        [MessageBodyMember(Name="ProcessCS12", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessCS12RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessCS12RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessCS12Inputs ProcessCS12_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessCS12Response {
        [MessageBodyMember(Name="ProcessCS12Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessCS12ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessCS12ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessCS12Outputs ProcessCS12Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessDLDVKE10Request {
        [MessageBodyMember(Name="ProcessDLDVKE10", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessDLDVKE10RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessDLDVKE10RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessDLDVKE10Inputs ProcessDLDVKE10_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessDLDVKE10Response {
        [MessageBodyMember(Name="ProcessDLDVKE10Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessDLDVKE10ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessDLDVKE10ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessDLDVKE10Outputs ProcessDLDVKE10Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessKE10Request {
        [MessageBodyMember(Name="ProcessKE10", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessKE10RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessKE10RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessKE10Inputs ProcessKE10_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessKE10Response {
        [MessageBodyMember(Name="ProcessKE10Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessKE10ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessKE10ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessKE10Outputs ProcessKE10Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessKE11Request {
        [MessageBodyMember(Name="ProcessKE11", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessKE11RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessKE11RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessKE11Inputs ProcessKE11_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessKE11Response {
        [MessageBodyMember(Name="ProcessKE11Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessKE11ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessKE11ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessKE11Outputs ProcessKE11Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessKE12Request {
        [MessageBodyMember(Name="ProcessKE12", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessKE12RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessKE12RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessKE12Inputs ProcessKE12_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessKE12Response {
        [MessageBodyMember(Name="ProcessKE12Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessKE12ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessKE12ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessKE12Outputs ProcessKE12Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessKEOTP11Request {
        [MessageBodyMember(Name="ProcessKEOTP11", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessKEOTP11RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessKEOTP11RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessKEOTP11Inputs ProcessKEOTP11_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessKEOTP11Response {
        [MessageBodyMember(Name="ProcessKEOTP11Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessKEOTP11ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessKEOTP11ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessKEOTP11Outputs ProcessKEOTP11Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessME10Request {
        [MessageBodyMember(Name="ProcessME10", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessME10RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessME10RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessME10Inputs ProcessME10_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessME10Response {
        [MessageBodyMember(Name="ProcessME10Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessME10ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessME10ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessME10Outputs ProcessME10Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessME11Request {
        [MessageBodyMember(Name="ProcessME11", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessME11RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessME11RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessME11Inputs ProcessME11_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessME11Response {
        [MessageBodyMember(Name="ProcessME11Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessME11ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessME11ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessME11Outputs ProcessME11Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessPC10Request {
        [MessageBodyMember(Name="ProcessPC10", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessPC10RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessPC10RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessPC10Inputs ProcessPC10_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessPC10Response {
        [MessageBodyMember(Name="ProcessPC10Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessPC10ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessPC10ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessPC10Outputs ProcessPC10Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessPC11Request {
        [MessageBodyMember(Name="ProcessPC11", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessPC11RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessPC11RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessPC11Inputs ProcessPC11_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessPC11Response {
        [MessageBodyMember(Name="ProcessPC11Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessPC11ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessPC11ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessPC11Outputs ProcessPC11Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessPC12Request {
        [MessageBodyMember(Name="ProcessPC12", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessPC12RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessPC12RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessPC12Inputs ProcessPC12_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessPC12Response {
        [MessageBodyMember(Name="ProcessPC12Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessPC12ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessPC12ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessPC12Outputs ProcessPC12Result;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessTI10Request {
        [MessageBodyMember(Name="ProcessTI10", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessTI10RequestBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessTI10RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessTI10Inputs ProcessTI10_Input;
    }

    [MessageContract(IsWrapped=false)]
    public partial class ProcessTI10Response {
        [MessageBodyMember(Name="ProcessTI10Response", Namespace="http://www.magensa.net/", Order=0)]
        public ProcessTI10ResponseBody Body;
    }

    [DataContract(Namespace="http://www.magensa.net/")]
    public partial class ProcessTI10ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ProcessTI10Outputs ProcessTI10Result;
    }

    // Inputs and outputs of the calls no file of the folder describes: no caller sets or reads
    // their fields, so they carry none.

    [DataContract(Name="ProcessKE11Inputs", Namespace="http://www.magensa.net/")]
    public partial class ProcessKE11Inputs {
    }

    [DataContract(Name="ProcessKE11Outputs", Namespace="http://www.magensa.net/")]
    public partial class ProcessKE11Outputs {
    }

    [DataContract(Name="ProcessKE12Inputs", Namespace="http://www.magensa.net/")]
    public partial class ProcessKE12Inputs {
    }

    [DataContract(Name="ProcessKE12Outputs", Namespace="http://www.magensa.net/")]
    public partial class ProcessKE12Outputs {
    }

    [DataContract(Name="ProcessKEOTP11Inputs", Namespace="http://www.magensa.net/")]
    public partial class ProcessKEOTP11Inputs {
    }

    [DataContract(Name="ProcessKEOTP11Outputs", Namespace="http://www.magensa.net/")]
    public partial class ProcessKEOTP11Outputs {
    }

    [DataContract(Name="ProcessME10Inputs", Namespace="http://www.magensa.net/")]
    public partial class ProcessME10Inputs {
    }

    [DataContract(Name="ProcessTI10Inputs", Namespace="http://www.magensa.net/")]
    public partial class ProcessTI10Inputs {
    }

    [DataContract(Name="ProcessTI10Outputs", Namespace="http://www.magensa.net/")]
    public partial class ProcessTI10Outputs {
    }
}
