using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Object representation of the `Menu_Tax` table.	
    /// </summary>	
    public class MenuTax
    {
        #region Properties

        /// <summary>
        /// The key is composite, ordered MenuId then TaxId.
        /// </summary>
        [Key, Column(Order = 0)]
        public System.Guid MenuId { get; set; } // MenuID (Primary key)

        [Key, Column(Order = 1)]
        public System.Guid TaxId { get; set; } // TaxID (Primary key)
        #endregion

        /// <summary>
        /// Menu and Tax are not virtual, so they are not lazy-loaded and stay null unless
        /// explicitly included.
        /// </summary>
        public Menu Menu { get; set; } // Menu refers to Menu.MenuID

        #region Associations
        public Tax Tax { get; set; }
        #endregion
    }
}
