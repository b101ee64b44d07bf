using System;
using Melvavel.RenrotecDataAdapter_v_1_0.Common;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    partial class ReceiptAccountSettingLocalization
    {        
    }
}
