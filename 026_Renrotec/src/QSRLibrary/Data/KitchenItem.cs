/*
 * Wraps an order Item for the kitchen with its check number, course number and a KitchenItemId,
 * and bases equality and hashing on that id alone.
 */
using System;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.QSRLibrary.Data
{
    [Serializable]
    public class KitchenItem : ICloneable
    {
        private int checkNumber;
        private int courseNumber;

        public KitchenItem(int number, Item item)
        {
            // Starts as Guid.Empty, so items not yet given an id all compare equal to one another.
            this.KitchenItemId = Guid.Empty;
            this.ItemInfo = item;

            // Course number stays 0 until it is set through CourseNumber.
            this.checkNumber = number;
        }

        public KitchenItem()
        {
            this.KitchenItemId = Guid.Empty;
        }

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

        public Item ItemInfo;

        public Guid KitchenItemId { get; set; }

        public override int GetHashCode()
        {
            return KitchenItemId.GetHashCode();
        }

        public override bool Equals(object obj)
        {

            KitchenItem item = obj as KitchenItem;
            if (item == null)
            {
                return false;
            }

            // Check number, course number and item contents are ignored here, so two items match
            // whenever their ids match.
            return this.KitchenItemId == item.KitchenItemId;
        }


        public override string ToString()
        {
            return String.Format("CheckNumber: {0}, CourseNumber: {1}, ItemId: {2}, ItemNumber: {3}, Desc: {4}",
                this.CheckNumber, this.CourseNumber, ItemInfo.ItemId, ItemInfo.ItemNumber, ItemInfo.Description);
        }

        #region ICloneable Members

        public object Clone()
        {
            // Shallow copy: the clone keeps the same KitchenItemId, so it equals the original.
            return this.MemberwiseClone() as KitchenItem;
        }

        #endregion
    }
}
