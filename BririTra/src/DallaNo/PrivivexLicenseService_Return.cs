using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Runtime.CompilerServices;
namespace DallaNo
{
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "PrivivexLicenseService_Return", Namespace = "http://schemas.datacontract.org/2004/07/PrivivexLicenseService")]
    public partial class PrivivexLicenseService_Return : IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataField;
        private PrivivexLicenseService_LicenseInfo LicenseInfoField;
        private PrivivexLicenseService_StatusInfo StatusInfoField;
        private PrivivexLicenseService_TokenCollection TokenCollectionField;
        public ExtensionDataObject ExtensionData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return extensionDataField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                extensionDataField = value;
            }
        }
        [DataMember]
        public PrivivexLicenseService_LicenseInfo LicenseInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LicenseInfoField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                LicenseInfoField = value;
            }
        }
        [DataMember]
        public PrivivexLicenseService_StatusInfo StatusInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StatusInfoField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                StatusInfoField = value;
            }
        }
        [DataMember]
        public PrivivexLicenseService_TokenCollection TokenCollection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return TokenCollectionField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                TokenCollectionField = value;
            }
        }
    }
}
