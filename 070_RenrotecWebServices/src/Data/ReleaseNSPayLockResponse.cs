namespace Renrotec.WebServices.Data
{
    /// <summary>
    /// Contains result from release nspay lock
    /// </summary>
    public class ReleaseNSPayLockResponse
    {
        #region Properties

        /// <summary>
        /// Gets or sets Message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets Succeeded.
        /// </summary>
        public bool Succeeded { get; set; }

        #endregion
    }
}
