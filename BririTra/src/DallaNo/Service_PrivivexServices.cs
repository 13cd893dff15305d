namespace DallaNo
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PrivivexLicenseService_ReturnActivationKey", Namespace="http://activation.example")]
    public class PrivivexLicenseService_ReturnActivationKey : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string ActivationKeyField;
        
        private DallaNo.PrivivexLicenseService_ActivationKeyStatusInfo StatusField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActivationKey {
            get {
                return this.ActivationKeyField;
            }
            set {
                this.ActivationKeyField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DallaNo.PrivivexLicenseService_ActivationKeyStatusInfo Status {
            get {
                return this.StatusField;
            }
            set {
                this.StatusField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PrivivexLicenseService_ActivationKeyStatusInfo", Namespace="http://activation.example")]
    public class PrivivexLicenseService_ActivationKeyStatusInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string MessageField;
        
        private DallaNo.PrivivexLicenseService_ActivationKeyStatusInfo_Status ValueField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message {
            get {
                return this.MessageField;
            }
            set {
                this.MessageField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DallaNo.PrivivexLicenseService_ActivationKeyStatusInfo_Status Value {
            get {
                return this.ValueField;
            }
            set {
                this.ValueField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PrivivexLicenseServiceClient : System.ServiceModel.ClientBase<DallaNo.IPrivivexLicenseService>, DallaNo.IPrivivexLicenseService {
        
        public PrivivexLicenseServiceClient() {
        }
        
        public PrivivexLicenseServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PrivivexLicenseServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PrivivexLicenseServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PrivivexLicenseServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string HelloServer(string Name) {
            return base.Channel.HelloServer(Name);
        }
        
        public System.Threading.Tasks.Task<string> HelloServerAsync(string Name) {
            return base.Channel.HelloServerAsync(Name);
        }
        
        public string HelloDB() {
            return base.Channel.HelloDB();
        }
        
        public System.Threading.Tasks.Task<string> HelloDBAsync() {
            return base.Channel.HelloDBAsync();
        }
        
        public DallaNo.PrivivexLicenseService_Return GetLicense(string LicenseKey_Enc, string MachineName_Enc, string Username_Enc) {
            return base.Channel.GetLicense(LicenseKey_Enc, MachineName_Enc, Username_Enc);
        }
        
        public System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_Return> GetLicenseAsync(string LicenseKey_Enc, string MachineName_Enc, string Username_Enc) {
            return base.Channel.GetLicenseAsync(LicenseKey_Enc, MachineName_Enc, Username_Enc);
        }
        
        public DallaNo.PrivivexLicenseService_StatusInfo ActivateLicense(string LicenseKey_Enc, string MachineName_Enc, string UserName_Enc, string ClientCurrentDate_Enc, string CustomField01_Enc, string CustomField02_Enc, string CustomField03_Enc, string CustomField04_Enc, string CustomField05_Enc, string CustomField06_Enc, string CustomField07_Enc, string CustomField08_Enc, string CustomField09_Enc, string CustomField10_Enc, string Token_Enc, string Version_Enc) {
            return base.Channel.ActivateLicense(LicenseKey_Enc, MachineName_Enc, UserName_Enc, ClientCurrentDate_Enc, CustomField01_Enc, CustomField02_Enc, CustomField03_Enc, CustomField04_Enc, CustomField05_Enc, CustomField06_Enc, CustomField07_Enc, CustomField08_Enc, CustomField09_Enc, CustomField10_Enc, Token_Enc, Version_Enc);
        }
        
        public System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_StatusInfo> ActivateLicenseAsync(string LicenseKey_Enc, string MachineName_Enc, string UserName_Enc, string ClientCurrentDate_Enc, string CustomField01_Enc, string CustomField02_Enc, string CustomField03_Enc, string CustomField04_Enc, string CustomField05_Enc, string CustomField06_Enc, string CustomField07_Enc, string CustomField08_Enc, string CustomField09_Enc, string CustomField10_Enc, string Token_Enc, string Version_Enc) {
            return base.Channel.ActivateLicenseAsync(LicenseKey_Enc, MachineName_Enc, UserName_Enc, ClientCurrentDate_Enc, CustomField01_Enc, CustomField02_Enc, CustomField03_Enc, CustomField04_Enc, CustomField05_Enc, CustomField06_Enc, CustomField07_Enc, CustomField08_Enc, CustomField09_Enc, CustomField10_Enc, Token_Enc, Version_Enc);
        }
        
        public DallaNo.PrivivexLicenseService_Return ActivateLicenseOnMachineLevel(string LicenseKey_Enc, string MachineName_Enc, string ClientCurrentDate_Enc, string Token_Enc, string Version_Enc) {
            return base.Channel.ActivateLicenseOnMachineLevel(LicenseKey_Enc, MachineName_Enc, ClientCurrentDate_Enc, Token_Enc, Version_Enc);
        }
        
        public System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_Return> ActivateLicenseOnMachineLevelAsync(string LicenseKey_Enc, string MachineName_Enc, string ClientCurrentDate_Enc, string Token_Enc, string Version_Enc) {
            return base.Channel.ActivateLicenseOnMachineLevelAsync(LicenseKey_Enc, MachineName_Enc, ClientCurrentDate_Enc, Token_Enc, Version_Enc);
        }
        
        public DallaNo.PrivivexLicenseService_Return ActivateLicenseOnMachineLevelMultilanguage(string LicenseKey_Enc, string MachineName_Enc, string ClientCurrentDate_Enc, string Token_Enc, string Version_Enc, string LanguageCode_Enc) {
            return base.Channel.ActivateLicenseOnMachineLevelMultilanguage(LicenseKey_Enc, MachineName_Enc, ClientCurrentDate_Enc, Token_Enc, Version_Enc, LanguageCode_Enc);
        }
        
        public System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_Return> ActivateLicenseOnMachineLevelMultilanguageAsync(string LicenseKey_Enc, string MachineName_Enc, string ClientCurrentDate_Enc, string Token_Enc, string Version_Enc, string LanguageCode_Enc) {
            return base.Channel.ActivateLicenseOnMachineLevelMultilanguageAsync(LicenseKey_Enc, MachineName_Enc, ClientCurrentDate_Enc, Token_Enc, Version_Enc, LanguageCode_Enc);
        }
        
        public DallaNo.PrivivexLicenseService_Return ActivateLicenseOnMachineLevelMultilanguageWithActivationUser(string LicenseKey_Enc, string MachineName_Enc, string ClientCurrentDate_Enc, string Token_Enc, string Version_Enc, string LanguageCode_Enc, string UserEmail_Enc, string UserFirstName_Enc, string UserLastName_Enc, string UserRole_Enc) {
            return base.Channel.ActivateLicenseOnMachineLevelMultilanguageWithActivationUser(LicenseKey_Enc, MachineName_Enc, ClientCurrentDate_Enc, Token_Enc, Version_Enc, LanguageCode_Enc, UserEmail_Enc, UserFirstName_Enc, UserLastName_Enc, UserRole_Enc);
        }
        
        public System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_Return> ActivateLicenseOnMachineLevelMultilanguageWithActivationUserAsync(string LicenseKey_Enc, string MachineName_Enc, string ClientCurrentDate_Enc, string Token_Enc, string Version_Enc, string LanguageCode_Enc, string UserEmail_Enc, string UserFirstName_Enc, string UserLastName_Enc, string UserRole_Enc) {
            return base.Channel.ActivateLicenseOnMachineLevelMultilanguageWithActivationUserAsync(LicenseKey_Enc, MachineName_Enc, ClientCurrentDate_Enc, Token_Enc, Version_Enc, LanguageCode_Enc, UserEmail_Enc, UserFirstName_Enc, UserLastName_Enc, UserRole_Enc);
        }
        
        public DallaNo.PrivivexLicenseService_ReturnActivationKey GetActivationKey(string Authentication, string Email) {
            return base.Channel.GetActivationKey(Authentication, Email);
        }
        
        public System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_ReturnActivationKey> GetActivationKeyAsync(string Authentication, string Email) {
            return base.Channel.GetActivationKeyAsync(Authentication, Email);
        }
        
        public DallaNo.PrivivexLicenseService_ReturnActivationKey GenerateActivationKey(string Authentication, string ContactEmail) {
            return base.Channel.GenerateActivationKey(Authentication, ContactEmail);
        }
        
        public System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_ReturnActivationKey> GenerateActivationKeyAsync(string Authentication, string ContactEmail) {
            return base.Channel.GenerateActivationKeyAsync(Authentication, ContactEmail);
        }
    }
}
