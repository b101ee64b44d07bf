using System.ServiceModel;
namespace Renrotec.PaymentProcessor.Magensa
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MPPGSoapClient : System.ServiceModel.ClientBase<MPPGSoap>, MPPGSoap {

        public MPPGSoapClient() {
        }

        public MPPGSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        public MPPGSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public MPPGSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public MPPGSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPCode10Response MPPGSoap.GetPCode10(GetPCode10Request request) {
            return base.Channel.GetPCode10(request);
        }

        public GetPCode10Outputs GetPCode10(GetPCode10Inputs GetPCode10_Input) {
            GetPCode10Request inValue = new GetPCode10Request();
            inValue.Body = new GetPCode10RequestBody();
            inValue.Body.GetPCode10_Input = GetPCode10_Input;
            GetPCode10Response retVal = ((MPPGSoap)(this)).GetPCode10(inValue);
            return retVal.Body.GetPCode10Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessCS10Response MPPGSoap.ProcessCS10(ProcessCS10Request request) {
            return base.Channel.ProcessCS10(request);
        }

        public ProcessCS10Outputs ProcessCS10(ProcessCS10Inputs ProcessCS10_Input) {
            ProcessCS10Request inValue = new ProcessCS10Request();
            inValue.Body = new ProcessCS10RequestBody();
            inValue.Body.ProcessCS10_Input = ProcessCS10_Input;
            ProcessCS10Response retVal = ((MPPGSoap)(this)).ProcessCS10(inValue);
            return retVal.Body.ProcessCS10Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessDCS10Response MPPGSoap.ProcessDCS10(ProcessDCS10Request request) {
            return base.Channel.ProcessDCS10(request);
        }

        public ProcessDCS10Outputs ProcessDCS10(ProcessDCS10Inputs ProcessDCS10_Input) {
            ProcessDCS10Request inValue = new ProcessDCS10Request();
            inValue.Body = new ProcessDCS10RequestBody();
            inValue.Body.ProcessDCS10_Input = ProcessDCS10_Input;
            ProcessDCS10Response retVal = ((MPPGSoap)(this)).ProcessDCS10(inValue);
            return retVal.Body.ProcessDCS10Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessCS12Response MPPGSoap.ProcessCS12(ProcessCS12Request request) {
            return base.Channel.ProcessCS12(request);
        }

        public ProcessCS12Outputs ProcessCS12(ProcessCS12Inputs ProcessCS12_Input) {
            ProcessCS12Request inValue = new ProcessCS12Request();
            inValue.Body = new ProcessCS12RequestBody();
            inValue.Body.ProcessCS12_Input = ProcessCS12_Input;
            ProcessCS12Response retVal = ((MPPGSoap)(this)).ProcessCS12(inValue);
            return retVal.Body.ProcessCS12Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessDLDVKE10Response MPPGSoap.ProcessDLDVKE10(ProcessDLDVKE10Request request) {
            return base.Channel.ProcessDLDVKE10(request);
        }

        public ProcessDLDVKE10Outputs ProcessDLDVKE10(ProcessDLDVKE10Inputs ProcessDLDVKE10_Input) {
            ProcessDLDVKE10Request inValue = new ProcessDLDVKE10Request();
            inValue.Body = new ProcessDLDVKE10RequestBody();
            inValue.Body.ProcessDLDVKE10_Input = ProcessDLDVKE10_Input;
            ProcessDLDVKE10Response retVal = ((MPPGSoap)(this)).ProcessDLDVKE10(inValue);
            return retVal.Body.ProcessDLDVKE10Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessKE10Response MPPGSoap.ProcessKE10(ProcessKE10Request request) {
            return base.Channel.ProcessKE10(request);
        }

        public ProcessKE10Outputs ProcessKE10(ProcessKE10Inputs ProcessKE10_Input) {
            ProcessKE10Request inValue = new ProcessKE10Request();
            inValue.Body = new ProcessKE10RequestBody();
            inValue.Body.ProcessKE10_Input = ProcessKE10_Input;
            ProcessKE10Response retVal = ((MPPGSoap)(this)).ProcessKE10(inValue);
            return retVal.Body.ProcessKE10Result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessKE11Response MPPGSoap.ProcessKE11(ProcessKE11Request request) {
            return base.Channel.ProcessKE11(request);
        }

        public ProcessKE11Outputs ProcessKE11(ProcessKE11Inputs ProcessKE11_Input) {
            ProcessKE11Request inValue = new ProcessKE11Request();
            inValue.Body = new ProcessKE11RequestBody();
            inValue.Body.ProcessKE11_Input = ProcessKE11_Input;
            ProcessKE11Response retVal = ((MPPGSoap)(this)).ProcessKE11(inValue);
            return retVal.Body.ProcessKE11Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessKE12Response MPPGSoap.ProcessKE12(ProcessKE12Request request) {
            return base.Channel.ProcessKE12(request);
        }

        public ProcessKE12Outputs ProcessKE12(ProcessKE12Inputs ProcessKE12_Input) {
            ProcessKE12Request inValue = new ProcessKE12Request();
            inValue.Body = new ProcessKE12RequestBody();
            inValue.Body.ProcessKE12_Input = ProcessKE12_Input;
            ProcessKE12Response retVal = ((MPPGSoap)(this)).ProcessKE12(inValue);
            return retVal.Body.ProcessKE12Result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessKEOTP11Response MPPGSoap.ProcessKEOTP11(ProcessKEOTP11Request request) {
            return base.Channel.ProcessKEOTP11(request);
        }

        public ProcessKEOTP11Outputs ProcessKEOTP11(ProcessKEOTP11Inputs ProcessKEOTP11_Input) {
            ProcessKEOTP11Request inValue = new ProcessKEOTP11Request();
            inValue.Body = new ProcessKEOTP11RequestBody();
            inValue.Body.ProcessKEOTP11_Input = ProcessKEOTP11_Input;
            ProcessKEOTP11Response retVal = ((MPPGSoap)(this)).ProcessKEOTP11(inValue);
            return retVal.Body.ProcessKEOTP11Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessME10Response MPPGSoap.ProcessME10(ProcessME10Request request) {
            return base.Channel.ProcessME10(request);
        }

        public ProcessME10Outputs ProcessME10(ProcessME10Inputs ProcessME10_Input) {
            ProcessME10Request inValue = new ProcessME10Request();
            inValue.Body = new ProcessME10RequestBody();
            inValue.Body.ProcessME10_Input = ProcessME10_Input;
            ProcessME10Response retVal = ((MPPGSoap)(this)).ProcessME10(inValue);
            return retVal.Body.ProcessME10Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessME11Response MPPGSoap.ProcessME11(ProcessME11Request request) {
            return base.Channel.ProcessME11(request);
        }

        public ProcessME11Outputs ProcessME11(ProcessME11Inputs ProcessME11_Input) {
            ProcessME11Request inValue = new ProcessME11Request();
            inValue.Body = new ProcessME11RequestBody();
            inValue.Body.ProcessME11_Input = ProcessME11_Input;
            ProcessME11Response retVal = ((MPPGSoap)(this)).ProcessME11(inValue);
            return retVal.Body.ProcessME11Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessPC10Response MPPGSoap.ProcessPC10(ProcessPC10Request request) {
            return base.Channel.ProcessPC10(request);
        }

        public ProcessPC10Outputs ProcessPC10(ProcessPC10Inputs ProcessPC10_Input) {
            ProcessPC10Request inValue = new ProcessPC10Request();
            inValue.Body = new ProcessPC10RequestBody();
            inValue.Body.ProcessPC10_Input = ProcessPC10_Input;
            ProcessPC10Response retVal = ((MPPGSoap)(this)).ProcessPC10(inValue);
            return retVal.Body.ProcessPC10Result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessPC11Response MPPGSoap.ProcessPC11(ProcessPC11Request request) {
            return base.Channel.ProcessPC11(request);
        }

        public ProcessPC11Outputs ProcessPC11(ProcessPC11Inputs ProcessPC11_Input) {
            ProcessPC11Request inValue = new ProcessPC11Request();
            inValue.Body = new ProcessPC11RequestBody();
            inValue.Body.ProcessPC11_Input = ProcessPC11_Input;
            ProcessPC11Response retVal = ((MPPGSoap)(this)).ProcessPC11(inValue);
            return retVal.Body.ProcessPC11Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessPC12Response MPPGSoap.ProcessPC12(ProcessPC12Request request) {
            return base.Channel.ProcessPC12(request);
        }

        public ProcessPC12Outputs ProcessPC12(ProcessPC12Inputs ProcessPC12_Input) {
            ProcessPC12Request inValue = new ProcessPC12Request();
            inValue.Body = new ProcessPC12RequestBody();
            inValue.Body.ProcessPC12_Input = ProcessPC12_Input;
            ProcessPC12Response retVal = ((MPPGSoap)(this)).ProcessPC12(inValue);
            return retVal.Body.ProcessPC12Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProcessTI10Response MPPGSoap.ProcessTI10(ProcessTI10Request request) {
            return base.Channel.ProcessTI10(request);
        }

        public ProcessTI10Outputs ProcessTI10(ProcessTI10Inputs ProcessTI10_Input) {
            ProcessTI10Request inValue = new ProcessTI10Request();
            inValue.Body = new ProcessTI10RequestBody();
            inValue.Body.ProcessTI10_Input = ProcessTI10_Input;
            ProcessTI10Response retVal = ((MPPGSoap)(this)).ProcessTI10(inValue);
            return retVal.Body.ProcessTI10Result;
        }
    }        
}
