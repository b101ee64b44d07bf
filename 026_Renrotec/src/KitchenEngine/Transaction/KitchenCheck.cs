namespace Renrotec.KitchenEngine.Transaction
{
    /// <summary>
    /// Represents the internal kitchen representation of a check.  Multiple kitchen checks can be present
    /// on a single RENROTEC check.
    /// </summary>
    public class KitchenCheck
    {
        /// <summary>
        /// Stores the RENROTEC check information
        /// </summary>
        public CyvoFen.Core.DTO.Data.Check CheckInfo;

        /// <summary>
        /// Private, so the number is set only through the two-argument constructor and cannot be
        /// read from outside this class.
        /// </summary>
        private int CheckNumber { get; set; }


        /// <summary>
        /// Required Empty Constructor
        /// </summary>
        public KitchenCheck()
        {
        }

        /// <summary>
        /// Creates a new KitchenCheck
        /// </summary>
        /// <param name="kitchenCheckNumber">Kitchen Check Number</param>
        /// <param name="c">System check</param>
        public KitchenCheck(int kitchenCheckNumber, CyvoFen.Core.DTO.Data.Check c)
        {
            // Several kitchen checks may share one system check, so this number tells them apart.
            CheckNumber = kitchenCheckNumber;
            CheckInfo = c;
        }

    }
}
