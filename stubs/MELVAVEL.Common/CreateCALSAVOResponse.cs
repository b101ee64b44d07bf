// Stand-in for the MELVAVEL cloud back office: what a plug-in returns for a site's CALSAVO database.
using System.IO;

namespace MELVAVEL.Common
{
    public class CreateCALSAVOResponse
    {
        /// <summary>The database file built for the site.</summary>
        public FileInfo CALSAVOFile { get; set; }

        /// <summary>The same data as JSON, when it was asked for.</summary>
        public string CALSAVOJson { get; set; }
    }
}
