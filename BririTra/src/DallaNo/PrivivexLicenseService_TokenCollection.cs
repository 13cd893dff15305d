using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
namespace DallaNo
{
    [CollectionDataContract(Name = "PrivivexLicenseService_TokenCollection", Namespace = "http://schemas.datacontract.org/2004/07/PrivivexLicenseService", ItemName = "PrivivexLicenseService_TokenInfo")]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public partial class PrivivexLicenseService_TokenCollection : List<PrivivexLicenseService_TokenInfo>
    {
    }
}
