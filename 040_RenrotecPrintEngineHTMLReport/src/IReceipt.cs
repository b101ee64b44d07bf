using CyvoFen.Core.DTO.Data;
using System;

namespace Renrotec.PrintEngine.HTMLReport
{
    /// <summary>
    /// A printable receipt for one check; RenderHTML must run before SourceHTML or
    /// FormattedPlainText is read.
    /// </summary>
    public interface IReceipt : IPrintable
    {
        #region Methods

        /// <summary>
        /// Set default document value
        /// </summary>
        void Initialize();

        #endregion

        #region Properties

        /// <summary>
        /// The path to the logo image to be displayed on the receipt
        /// </summary>
        string LogoPath { get; set; }

        /// <summary>
        /// The name of the site (Transaction.SiteName)
        /// </summary>
        string SiteName { get; set; }

        /// <summary>
        /// Used for receipt headers when printing multiple copies of the same Receipt, but when the copies have distinct purposes. (Guest Copy, Kitchen Copy, etc.)
        /// </summary>
        string WhosCopy { get; set; }

        /// <summary>
        /// Used for receipts that contain the time the check was sent to the KDS
        /// </summary>
        DateTime SentTime { get; set; }

        /// <summary>
        /// The Check the Receipt is representing
        /// </summary>
        Check Check { get; set; }

        /// <summary>
        /// If the Receipt has a specific footer message that should print on this copy of the Receipt (This allows the ability to print different information at different times for the same check without having to edit the Check.FooterMessage value, which could permanently change that value)
        /// </summary>
        string FooterMessage { get; set; }

        /// <summary>
        /// The unprocessed HTML utilized to generate the FormattedOutput
        /// </summary>
        string SourceHTML { get; }

        #endregion
        #region Receipt Rendering
        /// <summary>
        /// If the Receipt any additional information not captured when Print() is called (for example, if the Receipt is intended for printing only [WhosCopy]), the development HAS to call RenderHTML() in order update the reports SourceHTML and FormattedPlainText values prior to printing. The SourceHTML and FormattedPlainText are not accessible until RenderHTML is called.
        /// </summary>
        void RenderHTML();
        /// <summary>
        /// The Receipt.SourceHTML data with all HTML tags processed out containing plain text formatting for the following settings only:
        /// Line Spacing (standard and new)
        /// Character Width (applies to all WidthClasses with string data that splits to multiple new lines when standard character count is exceeded)
        /// FontSizes (default, small, medium, large, very large)
        /// Embolden (Bold)
        /// Italic
        /// This data has no ending line feed characters, so the data will need to be line fed as needed depending on the output medium
        /// </summary>
        string FormattedPlainText { get; }
        #endregion
    }
}
