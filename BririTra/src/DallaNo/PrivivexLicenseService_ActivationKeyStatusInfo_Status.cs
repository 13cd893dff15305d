namespace DallaNo
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PrivivexLicenseService_ActivationKeyStatusInfo.Status", Namespace="http://activation.example")]
    public enum PrivivexLicenseService_ActivationKeyStatusInfo_Status : int {
    }
}
