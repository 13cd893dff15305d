using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Runtime.CompilerServices;
namespace DallaNo
{
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "PrivivexLicenseService_TokenInfo", Namespace = "http://schemas.datacontract.org/2004/07/PrivivexLicenseService")]
    [DebuggerStepThrough]
    public partial class PrivivexLicenseService_TokenInfo : IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataField;
        private string EndDateField;
        private string LanguageCodeField;
        private string TokenField;
        private string VersionField;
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
        public string EndDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return EndDateField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                EndDateField = value;
            }
        }
        [DataMember]
        public string LanguageCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LanguageCodeField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                LanguageCodeField = value;
            }
        }
        [DataMember]
        public string Token
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return TokenField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                TokenField = value;
            }
        }
        [DataMember]
        public string Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return VersionField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                VersionField = value;
            }
        }
    }
}
