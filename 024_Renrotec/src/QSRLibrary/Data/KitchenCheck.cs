/*
 * Wraps a Check header together with the monetary figures of the check, so both can be serialized
 * and copied as one object.
 */
namespace Renrotec.QSRLibrary.Data
{
    [System.Serializable]
    public class KitchenCheck : System.ICloneable
    {
        private float subtotal;
        private float tax;
        private float total;
        private float tender;
        private float change;
        
        /// <summary>
        /// With the parameterless constructor this stays the default struct, so ToString then
        /// prints zeros and empty names.
        /// </summary>
        public Check CheckInfo;

        public KitchenCheck(Check check)
        {
            CheckInfo = check;
        }

        public KitchenCheck()
        {           
        }

        /// <summary>
        /// These are plain get and set with no rounding or validation, and Total is not derived
        /// from Subtotal and Tax.
        /// </summary>
        public float Subtotal
        {
            get { return subtotal; }
            set { subtotal = value; }
        }

        public float Tax
        {
            get { return tax; }
            set { tax = value; }
        }

        public float Total
        {
            get { return total; }
            set { total = value; }
        }

        public float Tender
        {
            get { return tender; }
            set { tender = value; }
        }

        public float Change
        {
            get { return change; }
            set { change = value; }
        }

        public override string ToString()
        {
            return string.Format("CheckNumber = {0}, Table Number = {1}, Guest Name = {2}",
                                 CheckInfo.CheckNumber, CheckInfo.TableNumber, CheckInfo.CustomerName);
        }

        #region ICloneable Members
        /// <summary>
        /// MemberwiseClone copies the floats and the Check struct by value, so changing the clone's
        /// CheckInfo fields does not affect the original.
        /// </summary>
        public object Clone()
        {
// ReSharper disable ExpressionIsAlwaysNull
            return MemberwiseClone() as KitchenCheck;
// ReSharper restore ExpressionIsAlwaysNull
        }
        #endregion
    }
}
