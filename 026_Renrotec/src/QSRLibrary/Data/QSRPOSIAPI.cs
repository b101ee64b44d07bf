using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;

// The namespace for POSI related definitions (constants, structs, enums, etc)
namespace Renrotec.QSRLibrary.Data
{
    #region Item related types

    /// <summary>
    /// The types of entities QSRPOSI_ConnectE is able to create (see Renrotec.QSRLibrary.Data.Item)
    /// </summary>
    public enum ItemTypes
    {
        /// <summary>
        /// A food item. Requires a kitchen check number
        /// </summary>
        Food = 0,
        /// <summary>
        /// A beverage item. Requires a kitchen check number
        /// </summary>
        Beverage = 1,
        /// <summary>
        /// A dessert item
        /// </summary>
        Dessert = 2,
        /// <summary>
        /// A candy item.
        /// </summary>
        Candy = 3,
        /// <summary>
        /// An item that shows up in the kitchen as a void
        /// </summary>
        Void = 4,
        /// <summary>
        /// If ItemNumber is greater than 0, it's a modifier (child) item
        /// under the specific parent. If it's 0, then it's a food "footnote" item with lots of text.
        /// </summary>
        FootnoteOrModifier = 5,
        /// <summary>
        /// A cooking instructions item
        /// </summary>
        CookingInstructions = 6,
        /// <summary>
        /// A coupon item
        /// </summary>
        Coupon = 7,
        /// <summary>
        /// A comment item
        /// </summary>
        Comment = 8
    };

    /// <summary>
    /// Represents a regular food or beverage item
    /// </summary>
    /// <remarks>
    /// In the OnOrder/OnRefire methods, for a parent (non-modifier) item, the actual
    /// ItemNumber must be non-zero. For modifiers, ItemNumber must be unique within the
    /// check, not counting any regular modifiers (modifiers start getting numbered after 1000)
    /// </remarks>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    public struct Item
    {
        /// <summary>
        /// Field order, types and packing define the native memory layout; reordering or retyping
        /// any field changes what the receiving side reads.
        /// </summary>
        public ItemTypes Type; // The type of the item (food, beverage, etc)
        public int ItemNumber; // The numeric identifier for the item (package id)
        public int ParentItemNumber; // If you have a package, all children need to have the package as the parent item number
        public int ItemId; // The numeric identifier for the item (menu id)
        public int Department; // Item department. rvc for datakast links to report id
        public int Category; // Item category. For dk links to class for etk
        public int IdealCookTime; // The time (in seconds) used exclusively by the KitchenCom interface to sort the food items on a time basis (sort order is: priority, rush time, ideal cook time)
        public int PriorityValue; // Value used in conjunction with QSR.POSI.Miscellaneous.QSRPOSI_SetPriorityValue
        public int PriorityTime; // In seconds//?Value used in conjunction with QSR.POSI.Miscellaneous.QSRPOSI_SetPriorityValue
        public int PriorityPercent; // Value used in conjunction with QSR.POSI.Miscellaneous.QSRPOSI_SetPriorityValue with %
        public int RushTime; // (in seconds) //?
        public int RushPercent; // rushtime value (percentage)
        public int Seat; // Seat number
        /// <summary>
        /// Only regular items may carry a quantity above 1.
        /// </summary>
        public int Quantity; // The quantity of each component in this item. Quantity can only be greater than 1 in regular items, not modifiers
        public float UnitPrice;
        
    // Index = 0 - First level of Modifier
    // index = 1 - 2nd level of Modifier
    // index = 2 - 3rd level of Modifier
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = ApiConstants.MAX_MODIFIERS)]
        public int[] ModifierIds; 
        /// <summary>
        /// Bit n stands for destination n, so only 32 destinations can be addressed per mask.
        /// </summary>
        public int VDPRoutingMask; // First 32 VDP addresses
        public int VideoRoutingMask; //64 # of line stations supported. First 32 video devices/*Reserved*/
        /// <summary>
        /// These byte flags are 1 for on and 0 for off.
        /// </summary>
        public byte Appetizer; // Boolean (1 to turn on, 0 to turn off)
        public byte FreeItem; // Boolean (1 to turn on, 0 to turn off)
        public byte AlwaysFollowParent; // Boolean (1 to turn on, 0 to turn off)
        public byte CutItem; // Boolean (1 to turn on, 0 to turn off)
        public byte AddItem; // Boolean (1 to turn on, 0 to turn off)
        
        //Consolidated with another structure QSRPOSIAPIDLL_ITVDPFlagSet
        public bool IsPrepCategorySet;
        //end of consolidated items

        /* Limit is 20 unicode english characters (20+\0) */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (ApiConstants.ITEM_DESCRIPTION_LENGTH + 1))]
        public string Description; //Limit is 20 unicode english characters(20 + \ 0)

        /// <summary>
        /// Each fixed buffer holds MODIFIER_DESCRIPTION_LENGTH characters plus the terminator;
        /// longer text is cut when marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (ApiConstants.MODIFIER_DESCRIPTION_LENGTH + 1))]
        private string modifierDescription0; // Limit is 20 unicode english characters (20+\0)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (ApiConstants.MODIFIER_DESCRIPTION_LENGTH + 1))]
        private string modifierDescription1; // Limit is 20 unicode english characters (20+\0)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (ApiConstants.MODIFIER_DESCRIPTION_LENGTH + 1))]
        private string modifierDescription2; // Limit is 20 unicode english characters (20+\0)

        /// <summary>
        /// Indexes 0 to 2 match ModifierIds levels; any other index returns null.
        /// </summary>
        public string getModifierDescription(int index)
        {
            switch (index)
            {
                case 0: return modifierDescription0;
                case 1: return modifierDescription1;
                case 2: return modifierDescription2;
                default:
                    return null;
            }
        }

        /// <summary>
        /// An index outside 0 to 2 is silently ignored.
        /// </summary>
        public void setModifierDescription(int index, string description)
        {
            switch (index)
            {
                case 0: modifierDescription0 = description; break;
                case 1: modifierDescription1 = description; break;
                case 2: modifierDescription2 = description; break;
            }
        }
    }
    #endregion

    #region The POSI API Constants
    public class ApiConstants
    {

        // Return codes for QSRPOSI functions
        public const int QSRPOSI_STATUS_SUCCESS = 0;
        public const int QSRPOSI_STATUS_NETWORKFAILURE = 1;
        public const int QSRPOSI_STATUS_INVALIDARGS = 2;
        public const int QSRPOSI_STATUS_TIMEOUT = 3;
        /// <summary>
        /// The unchecked cast keeps this at 255, outside the other status codes.
        /// </summary>
        public const int QSRPOSI_STATUS_NOTIMPLEMENTED = unchecked((int)255);

        // Default KDS port
        public const int QSRPOSI_DEFAULT_KDS_PORT = 32768;

        // Default timeout value used by QSRPOSI_OnSend and QSRPOSI_Ack
        public const int QSRPOSI_DEFAULT_TIMEOUT = 5;

        // Maximum numbers of modifiers for any item
        public const int MAX_MODIFIERS = 3;

        // Constants that govern the maximum length on different strings
        public const int COURSE_NAME_LENGTH = 20;
        public const int SERVER_NAME_LENGTH = 30;
        public const int CUSTOMER_NAME_LENGTH = 30;
        public const int ITEM_DESCRIPTION_LENGTH = 20; //Limit is 20 unicode english characters (20+\0)
        public const int MODIFIER_DESCRIPTION_LENGTH = 20; //Limit is 20 unicode english characters (20+\0)
        public const int ITEM2_DESCRIPTION_LENGTH = 50; //Limit is 50 unicode english characters (50+\0)
        public const int MODIFIER2_DESCRIPTION_LENGTH = 50; //Limit is 50 unicode english characters (50+\0)
        public const int MAX_ACTIVITY_LEVELS = 16;
        public const int ACTIVITY_LEVEL_NAME_LENGTH = 40;
        /// <summary>
        /// Counts ASCII characters, unlike the Unicode description limits above.
        /// </summary>
        public const int HOST_NAME_LENGTH = 64; //Max length of QSR host & port name is 64 ASCII characters
    }
    #endregion
}
