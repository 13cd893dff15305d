using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Runtime.CompilerServices;
namespace DallaNo
{
    [DataContract(Name = "PrivivexLicenseService_LicenseInfo", Namespace = "http://schemas.datacontract.org/2004/07/PrivivexLicenseService")]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThrough]
    public partial class PrivivexLicenseService_LicenseInfo : IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataField;
        private string ActivationEndDateField;
        private string ActivationStartDateField;
        private string BRAVERIAManagerVersionField;
        private string ContactEmailField;
        private string ContactNameField;
        private string CustomField01Field;
        private string CustomField02Field;
        private string CustomField03Field;
        private string CustomField04Field;
        private string CustomField05Field;
        private string CustomField06Field;
        private string CustomField07Field;
        private string CustomField08Field;
        private string CustomField09Field;
        private string CustomField10Field;
        private string IsActiveField;
        private string LastActivationDateField;
        private string LicenseKeyField;
        private string LicenseTypeField;
        private string MachineNameField;
        private string SupportedPlatformsField;
        private string UserNameField;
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
        public string ActivationEndDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ActivationEndDateField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ActivationEndDateField = value;
            }
        }
        [DataMember]
        public string ActivationStartDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ActivationStartDateField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ActivationStartDateField = value;
            }
        }
        [DataMember]
        public string BRAVERIAManagerVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return BRAVERIAManagerVersionField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                BRAVERIAManagerVersionField = value;
            }
        }
        [DataMember]
        public string ContactEmail
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ContactEmailField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ContactEmailField = value;
            }
        }
        [DataMember]
        public string ContactName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ContactNameField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ContactNameField = value;
            }
        }
        [DataMember]
        public string CustomField01
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CustomField01Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CustomField01Field = value;
            }
        }
        [DataMember]
        public string CustomField02
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CustomField02Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CustomField02Field = value;
            }
        }
        [DataMember]
        public string CustomField03
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CustomField03Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CustomField03Field = value;
            }
        }
        [DataMember]
        public string CustomField04
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CustomField04Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CustomField04Field = value;
            }
        }
        [DataMember]
        public string CustomField05
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CustomField05Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CustomField05Field = value;
            }
        }
        [DataMember]
        public string CustomField06
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CustomField06Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CustomField06Field = value;
            }
        }
        [DataMember]
        public string CustomField07
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CustomField07Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CustomField07Field = value;
            }
        }
        [DataMember]
        public string CustomField08
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CustomField08Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CustomField08Field = value;
            }
        }
        [DataMember]
        public string CustomField09
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CustomField09Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CustomField09Field = value;
            }
        }
        [DataMember]
        public string CustomField10
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CustomField10Field;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CustomField10Field = value;
            }
        }
        [DataMember]
        public string IsActive
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return IsActiveField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                IsActiveField = value;
            }
        }
        [DataMember]
        public string LastActivationDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LastActivationDateField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                LastActivationDateField = value;
            }
        }
        [DataMember]
        public string LicenseKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LicenseKeyField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                LicenseKeyField = value;
            }
        }
        [DataMember]
        public string LicenseType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LicenseTypeField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                LicenseTypeField = value;
            }
        }
        [DataMember]
        public string MachineName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return MachineNameField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                MachineNameField = value;
            }
        }
        [DataMember]
        public string SupportedPlatforms
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return SupportedPlatformsField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SupportedPlatformsField = value;
            }
        }
        [DataMember]
        public string UserName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return UserNameField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                UserNameField = value;
            }
        }
    }
}
