/*
 * Serializable data contract linking a menu item to a tax by Guid. A menu item with several taxes
 * takes several rows, each with its own MenuItemTaxId.
 */
using System;
using System.Data.Objects;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [Serializable]
    [DataContract]
    public partial class MenuItemTaxes
    {
        [DataMember]
        public System.Guid MenuItemTaxId { get; set; }
        [DataMember]
        public System.Guid MenuItemId { get; set; }
        [DataMember]
        public System.Guid TaxId { get; set; }
    }
}
