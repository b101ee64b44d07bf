using System.Runtime.InteropServices;

namespace Renrotec.QSRLibrary.Data
{
    /// <summary>
    /// Sequential layout with Unicode strings so it can be marshalled as a fixed-size block; field
    /// order and sizes must not change.
    /// </summary>
    [System.Serializable]
	[StructLayout(LayoutKind.Sequential, Pack=8, CharSet=CharSet.Unicode)]
	public struct Item
	{
		/// <summary>
		/// Type: FoodItem, ComboItem(PieceDetail, MixedItem)
		///		  PizzaSection
		/// </summary>
		public ItemTypes Type;

		/// <summary>
		/// Unique number of the item that is passed to the kitchen 
		/// to identify a particular item on the receipt.
		/// Every new item has to have a new item number
		/// </summary>
		public int ItemNumber;

		/// <summary>
		/// Number to identify a parent item: combo or mixed or none
		/// </summary>
		public int ParentItemNumber;

		public int ItemId;
		public int Department;
		public int Category;

		/// <summary>
		/// Ideal cook time to calculate color for bars 
		/// </summary>
		public int IdealCookTime;		
		public int PriorityValue;
		public int PriorityTime;
		public int PriorityPercent;
		public int RushTime;
		public int RushPercent;

		public int Seat;
		public int Quantity;
		public float UnitPrice;

		/// <summary>
		/// Modifier Ids
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=ApiConstants.MAX_MODIFIERS)]
		public int[] ModifierIds;

		// Don't use these bit masks
		public int VDPRoutingMask;
		public int VideoRoutingMask;

		/// <summary>
		/// Is appetizer
		/// </summary>
		public byte Appetizer;
		
		/// <summary>
		/// Is free item
		/// </summary>
		public byte FreeItem;

		/// <summary>
		/// Always follow parent item
		/// </summary>
		public byte AlwaysFollowParent;

		/// <summary>
		/// Cut item
		/// </summary>
		public byte CutItem;

		/// <summary>
		/// Added item
		/// </summary>
		public byte AddItem;
		
		/// <summary>
		/// A bool marshals as a 4-byte value by default, unlike the byte flags above it.
		/// </summary>
		public bool IsPrepCategorySet;

        /// <summary>
        /// Item description
        /// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=21)]
		public string Description;

        /// <summary>
        /// Three separate fields instead of an array, since a fixed-size string array cannot be
        /// declared inline; access goes through the index methods.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        private string modifierDescription0;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        private string modifierDescription1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        private string modifierDescription2;

        
        /// <summary>
        /// Retrieves the Modifier Description by index.
        /// </summary>
        /// <param name="index">Index of the ModifierDescription to retrieve</param>
        public string getModifierDescription(int index)
        {
            // Returns null for any index outside 0 through 2.
            switch (index)
            {
                case 0:
                    return modifierDescription0;
                case 1:
                    return modifierDescription1;
                case 2:
                    return modifierDescription2;
                default:
                    return null;                
            }
        }

        /// <summary>
        /// Sets the Modifier Description by index.
        /// index must be 0 through 2, the else it is a no-op
        /// </summary>
        /// <param name="index">index to set description on</param>
        /// <param name="description">the description</param>
        public void setModifierDescription(int index, string description)
        {
            // Item is a struct, so calling this on a copy changes only the copy.
            switch (index)
            {
                case 0:
                    modifierDescription0 = description;
                    break;
                case 1:
                    modifierDescription1 = description;
                    break;
                case 2:
                    modifierDescription2 = description;
                    break;
                default:
                    break;
            }
        }
	}
}
