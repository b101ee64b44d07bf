/*
 * Places one item on a check and course and gives it an identity that is independent of its
 * contents.
 */
using System;
namespace Renrotec.QSRLibrary.Data
{
    [Serializable]
    public class KitchenItem : System.ICloneable
    {
        private int checkNumber;
        private int courseNumber;

        public Item ItemInfo;

        public int CheckNumber
        {
            get { return checkNumber; }
            set { checkNumber = value; }
        }

        public int CourseNumber
        {
            get { return courseNumber; }
            set { courseNumber = value; }
        }

        /// <summary>
        /// Both constructors assign a new Guid, and it is the sole basis of equality and hashing,
        /// so two items with identical data are still unequal.
        /// </summary>
        public Guid KitchenItemId{ get; set;}

        /// <summary>
        /// number becomes CheckNumber, and CourseNumber stays 0 until set.
        /// </summary>
        public KitchenItem(int number, Item item)
        {
            KitchenItemId = Guid.NewGuid();
            this.ItemInfo = item;
            checkNumber = number;
        }

        public KitchenItem()
        {
            KitchenItemId = Guid.NewGuid();
        }


        public override int GetHashCode()
        {
            return KitchenItemId.GetHashCode();
        }

        public override bool Equals(Object obj)
        {
            var item = obj as KitchenItem;
            if (item == null) return false;
            return this.KitchenItemId == item.KitchenItemId;
        }

        public override string ToString()
        {
            return string.Format("CheckNumber: {0}, CourseNumber: {1}, ItemId: {2}, ItemNumber: {3}, Desc: {4}", 
                                    CheckNumber, CourseNumber, ItemInfo.ItemId, ItemInfo.ItemNumber, ItemInfo.Description);
        }

        #region ICloneable Members
        /// <summary>
        /// The copy keeps the same KitchenItemId and so equals the original; ItemInfo is copied by
        /// value, but its ModifierIds array is shared between the two.
        /// </summary>
        public object Clone()
        {
            
// ReSharper disable ExpressionIsAlwaysNull
            return MemberwiseClone() as KitchenItem;
// ReSharper restore ExpressionIsAlwaysNull
        }
        #endregion
    }
}
