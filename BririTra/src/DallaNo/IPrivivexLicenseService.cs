namespace DallaNo
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DallaNo.IPrivivexLicenseService")]
    public interface IPrivivexLicenseService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/HelloServer", ReplyAction="http://tempuri.org/IPrivivexLicenseService/HelloServerResponse")]
        string HelloServer(string Name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/HelloServer", ReplyAction="http://tempuri.org/IPrivivexLicenseService/HelloServerResponse")]
        System.Threading.Tasks.Task<string> HelloServerAsync(string Name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/HelloDB", ReplyAction="http://tempuri.org/IPrivivexLicenseService/HelloDBResponse")]
        string HelloDB();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/HelloDB", ReplyAction="http://tempuri.org/IPrivivexLicenseService/HelloDBResponse")]
        System.Threading.Tasks.Task<string> HelloDBAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/GetLicense", ReplyAction="http://tempuri.org/IPrivivexLicenseService/GetLicenseResponse")]
        DallaNo.PrivivexLicenseService_Return GetLicense(string LicenseKey_Enc, string MachineName_Enc, string Username_Enc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/GetLicense", ReplyAction="http://tempuri.org/IPrivivexLicenseService/GetLicenseResponse")]
        System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_Return> GetLicenseAsync(string LicenseKey_Enc, string MachineName_Enc, string Username_Enc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/ActivateLicense", ReplyAction="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseResponse")]
        DallaNo.PrivivexLicenseService_StatusInfo ActivateLicense(string LicenseKey_Enc, string MachineName_Enc, string UserName_Enc, string ClientCurrentDate_Enc, string CustomField01_Enc, string CustomField02_Enc, string CustomField03_Enc, string CustomField04_Enc, string CustomField05_Enc, string CustomField06_Enc, string CustomField07_Enc, string CustomField08_Enc, string CustomField09_Enc, string CustomField10_Enc, string Token_Enc, string Version_Enc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/ActivateLicense", ReplyAction="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseResponse")]
        System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_StatusInfo> ActivateLicenseAsync(string LicenseKey_Enc, string MachineName_Enc, string UserName_Enc, string ClientCurrentDate_Enc, string CustomField01_Enc, string CustomField02_Enc, string CustomField03_Enc, string CustomField04_Enc, string CustomField05_Enc, string CustomField06_Enc, string CustomField07_Enc, string CustomField08_Enc, string CustomField09_Enc, string CustomField10_Enc, string Token_Enc, string Version_Enc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseOnMachineLevel", ReplyAction="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseOnMachineLevelResponse")]
        DallaNo.PrivivexLicenseService_Return ActivateLicenseOnMachineLevel(string LicenseKey_Enc, string MachineName_Enc, string ClientCurrentDate_Enc, string Token_Enc, string Version_Enc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseOnMachineLevel", ReplyAction="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseOnMachineLevelResponse")]
        System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_Return> ActivateLicenseOnMachineLevelAsync(string LicenseKey_Enc, string MachineName_Enc, string ClientCurrentDate_Enc, string Token_Enc, string Version_Enc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseOnMachineLevelMultilanguage", ReplyAction="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseOnMachineLevelMultilanguageResponse")]
        DallaNo.PrivivexLicenseService_Return ActivateLicenseOnMachineLevelMultilanguage(string LicenseKey_Enc, string MachineName_Enc, string ClientCurrentDate_Enc, string Token_Enc, string Version_Enc, string LanguageCode_Enc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseOnMachineLevelMultilanguage", ReplyAction="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseOnMachineLevelMultilanguageResponse")]
        System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_Return> ActivateLicenseOnMachineLevelMultilanguageAsync(string LicenseKey_Enc, string MachineName_Enc, string ClientCurrentDate_Enc, string Token_Enc, string Version_Enc, string LanguageCode_Enc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseOnMachineLevelMultilanguageWithActivationUser", ReplyAction="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseOnMachineLevelMultilanguageWithActivationUserResponse")]
        DallaNo.PrivivexLicenseService_Return ActivateLicenseOnMachineLevelMultilanguageWithActivationUser(string LicenseKey_Enc, string MachineName_Enc, string ClientCurrentDate_Enc, string Token_Enc, string Version_Enc, string LanguageCode_Enc, string UserEmail_Enc, string UserFirstName_Enc, string UserLastName_Enc, string UserRole_Enc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseOnMachineLevelMultilanguageWithActivationUser", ReplyAction="http://tempuri.org/IPrivivexLicenseService/ActivateLicenseOnMachineLevelMultilanguageWithActivationUserResponse")]
        System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_Return> ActivateLicenseOnMachineLevelMultilanguageWithActivationUserAsync(string LicenseKey_Enc, string MachineName_Enc, string ClientCurrentDate_Enc, string Token_Enc, string Version_Enc, string LanguageCode_Enc, string UserEmail_Enc, string UserFirstName_Enc, string UserLastName_Enc, string UserRole_Enc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/GetActivationKey", ReplyAction="http://tempuri.org/IPrivivexLicenseService/GetActivationKeyResponse")]
        DallaNo.PrivivexLicenseService_ReturnActivationKey GetActivationKey(string Authentication, string Email);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/GetActivationKey", ReplyAction="http://tempuri.org/IPrivivexLicenseService/GetActivationKeyResponse")]
        System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_ReturnActivationKey> GetActivationKeyAsync(string Authentication, string Email);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/GenerateActivationKey", ReplyAction="http://tempuri.org/IPrivivexLicenseService/GenerateActivationKeyResponse")]
        DallaNo.PrivivexLicenseService_ReturnActivationKey GenerateActivationKey(string Authentication, string ContactEmail);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPrivivexLicenseService/GenerateActivationKey", ReplyAction="http://tempuri.org/IPrivivexLicenseService/GenerateActivationKeyResponse")]
        System.Threading.Tasks.Task<DallaNo.PrivivexLicenseService_ReturnActivationKey> GenerateActivationKeyAsync(string Authentication, string ContactEmail);
    }
}
