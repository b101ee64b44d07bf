/*
 * Holds a guest's account id, alternate first and last names and an image string, and builds a
 * display name from the alternate names.
 */
namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Dto
{
    public class FCWSPassenger
    {
        public FCWSPassenger()
        {
            this.AccountId = 0;
            this.OtherFirstName = string.Empty;
            this.OtherName = string.Empty;
        }

        public int AccountId
        {
            get;
            set;
        }

        public string OtherFirstName
        {
            get;
            set;
        }

        public string OtherName
        {
            get;
            set;
        }

        public string GuestImageString 
        {
            get;
            set;
        }

        /// <summary>
        /// The constructor starts both names empty, so both empty gives an empty result. An empty
        /// first name gives only OtherName. Otherwise it returns the last name, a space and the
        /// first name, so "Smith" and "Anna" give "Smith Anna".
        /// </summary>
        public string GetAltGuestName()
        {
            if (this.OtherFirstName == string.Empty && this.OtherName == string.Empty ) 
            { return string.Empty; }
    
            if (this.OtherFirstName == string.Empty && this.OtherName.Length > 0)
            {
                return this.OtherName;
            }

            return string.Format("{0} {1}", this.OtherName, this.OtherFirstName);

        }
    }
}
