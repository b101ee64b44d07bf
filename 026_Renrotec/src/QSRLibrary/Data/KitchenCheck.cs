/*
 * Holds a check's kitchen data: KitchenCheck pairs a Check struct with subtotal, tax, total,
 * tender and change amounts, and KitchenCourse pairs a check with a Course built from that check's
 * values. KitchenCourse instances compare equal by check number plus course number, so they can
 * act as keys in hash-based collections. Both classes clone by shallow copy.
 */
using System;
using Renrotec.QSRLibrary.Data;

namespace Renrotec.QSRLibrary.Data
{
    [Serializable]
    public class KitchenCheck : ICloneable
    {

        public KitchenCheck(Check check)
        {
            // Check is a struct, so the check's fields are stored as a copy.
            this.CheckInfo = check;
        }

        public KitchenCheck()
        {

        }

        #region Private Member
        private float subtotal;
        private float tax;
        private float total;
        private float tender;
        private float change;
        #endregion

        /// <summary>
        /// Being a field and not a property, its members can be set in place, e.g.
        /// kitchenCheck.CheckInfo.TableNumber = 5.
        /// </summary>
        public Check CheckInfo;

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
            return String.Format("CheckNumber = {0}, Table Number = {1}, Guest Name = {2}",
                 this.CheckInfo.CheckNumber, this.CheckInfo.TableNumber, this.CheckInfo.CustomerName);
        }

        #region ICloneable Members

        public object Clone()
        {
            // MemberwiseClone copies the struct CheckInfo by value, so changing the clone's check
            // fields leaves the original unchanged.
            return this.MemberwiseClone() as KitchenCheck;
        }

        #endregion
    }


    public class KitchenCourse : ICloneable
    {

        public KitchenCourse()
        {

        }

        /// <summary>
        /// Fills CourseInfo from the check's course number, destination and terminal, and also
        /// records the check number and the check itself.
        /// </summary>
        public KitchenCourse(int courseNumber, Check check)
        {
            Course course = new Course();
            course.CourseNumber = check.CourseNumber;
            course.DestinationId = check.DestinationId;
            course.Terminal = check.Terminal;
            this.CourseInfo = course;

            this.CheckNumber = check.CheckNumber;
            this.CheckInfo = check;
        }

        public Check CheckInfo;

        public Course CourseInfo;

        public int CheckNumber { get; set; }

        public override string ToString()
        {
            return String.Format("CheckNumber: {0}, CourseNumber: {1}, Destination: {2}", CheckNumber, CourseInfo.CourseNumber, CourseInfo.DestinationId);
        }

        public override int GetHashCode()
        {
            // Hashes on course number only, which stays consistent with Equals because equal
            // courses share that number; course 2 on checks 10 and 11 gets the same hash but
            // compares unequal.
            return CourseInfo.CourseNumber.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            KitchenCourse course = obj as KitchenCourse;
            if (course == null)
            {
                return false;
            }

            // Courses on different checks never match, even with the same course number.
            if (this.CheckNumber != course.CheckNumber)
            {
                return false;
            }

            return this.CourseInfo.CourseNumber == course.CourseInfo.CourseNumber;
        }

        #region ICloneable Members

        public object Clone()
        {
            return this.MemberwiseClone() as KitchenCourse;
        }

        #endregion
    }
}
