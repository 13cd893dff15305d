using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Runtime.CompilerServices;
namespace DallaNo
{
    [DataContract(Name = "PrivivexLicenseService_StatusInfo", Namespace = "http://schemas.datacontract.org/2004/07/PrivivexLicenseService")]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public partial class PrivivexLicenseService_StatusInfo : IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataField;
        private string IDField;
        private int ID_ERR_ALL_LICENSES_IN_USEField;
        private int ID_ERR_ARG_NULL_EXField;
        private int ID_ERR_DATE_NOT_CORRECTField;
        private int ID_ERR_DB_GENERALField;
        private int ID_ERR_GENERALField;
        private int ID_ERR_INVALID_LICENSE_KEYField;
        private int ID_ERR_INVALID_USER_AUTHENTICATIONField;
        private int ID_ERR_USER_AUTHENTICATION_MISSINGField;
        private int ID_OKField;
        private int ID_SHOW_MESSAGE_FROM_SERVICEField;
        private string MessageField;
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
        public string ID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return IDField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                IDField = value;
            }
        }
        [DataMember]
        public int ID_ERR_ALL_LICENSES_IN_USE
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ID_ERR_ALL_LICENSES_IN_USEField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ID_ERR_ALL_LICENSES_IN_USEField = value;
            }
        }
        [DataMember]
        public int ID_ERR_ARG_NULL_EX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ID_ERR_ARG_NULL_EXField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ID_ERR_ARG_NULL_EXField = value;
            }
        }
        [DataMember]
        public int ID_ERR_DATE_NOT_CORRECT
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ID_ERR_DATE_NOT_CORRECTField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ID_ERR_DATE_NOT_CORRECTField = value;
            }
        }
        [DataMember]
        public int ID_ERR_DB_GENERAL
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ID_ERR_DB_GENERALField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ID_ERR_DB_GENERALField = value;
            }
        }
        [DataMember]
        public int ID_ERR_GENERAL
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ID_ERR_GENERALField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ID_ERR_GENERALField = value;
            }
        }
        [DataMember]
        public int ID_ERR_INVALID_LICENSE_KEY
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ID_ERR_INVALID_LICENSE_KEYField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ID_ERR_INVALID_LICENSE_KEYField = value;
            }
        }
        [DataMember]
        public int ID_ERR_INVALID_USER_AUTHENTICATION
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ID_ERR_INVALID_USER_AUTHENTICATIONField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ID_ERR_INVALID_USER_AUTHENTICATIONField = value;
            }
        }
        [DataMember]
        public int ID_ERR_USER_AUTHENTICATION_MISSING
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ID_ERR_USER_AUTHENTICATION_MISSINGField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ID_ERR_USER_AUTHENTICATION_MISSINGField = value;
            }
        }
        [DataMember]
        public int ID_OK
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ID_OKField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ID_OKField = value;
            }
        }
        [DataMember]
        public int ID_SHOW_MESSAGE_FROM_SERVICE
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ID_SHOW_MESSAGE_FROM_SERVICEField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ID_SHOW_MESSAGE_FROM_SERVICEField = value;
            }
        }
        [DataMember]
        public string Message
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return MessageField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                MessageField = value;
            }
        }
    }
}
