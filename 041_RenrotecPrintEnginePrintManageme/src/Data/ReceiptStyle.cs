using System;
using System.Drawing;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// The style definition of the receipt
    /// </summary>
    public class ReceiptStyle
    {
        /// <summary>
        /// Gets or sets the style of the receipt header.
        /// </summary>
        public HeaderStyle ReceiptHeaderStyle { get; set; }

        /// <summary>
        /// Gets or sets the receipt body style.
        /// </summary>
        public BodyStyle ReceiptBodyStyle { get; set; }

        /// <summary>
        /// Gets or sets the receipt footer style.
        /// </summary>
        public FooterStyle ReceiptFooterStyle { get; set; }
    }

    /// <summary>
    /// The style of the receipt header
    /// </summary>
    public class HeaderStyle
    {
        /// <summary>
        /// Gets or sets the header font style information.
        /// </summary>
        public SectionFont FontStyle { get; set; }
    }

    /// <summary>
    /// The style of the receipt body
    /// </summary>
    public class BodyStyle
    {
        /// <summary>
        /// Gets or sets the body font style information.
        /// </summary>
        public SectionFont FontStyle { get; set; }
    }

    /// <summary>
    /// The receipt footer style
    /// </summary>
    public class FooterStyle
    {
        /// <summary>
        /// Gets or sets the footer style information.
        /// </summary>
        public SectionFont FontStyle { get; set; }
    }

    /// <summary>
    /// The font information
    /// </summary>
    public class SectionFont
    {
        /// <summary>
        /// Gets or sets the name of the large font.
        /// </summary>
        public String LargeFontName { get; set; }

        /// <summary>
        /// Gets or sets the size of the large font.
        /// </summary>
        public float LargeFontSize { get; set; }

        /// <summary>
        /// Gets or sets the name of the medium font.
        /// </summary>
        public String MediumFontName { get; set; }

        /// <summary>
        /// Gets or sets the size of the medium font.
        /// </summary>
        public float MediumFontSize { get; set; }

        /// <summary>
        /// Gets or sets the name of the default font.
        /// </summary>
        public String DefaultFontName { get; set; }

        /// <summary>
        /// Gets or sets the size of the default font.
        /// </summary>
        public float DefaultFontSize { get; set; }

        /// <summary>
        /// Gets or sets the name of the small font.
        /// </summary>
        public String SmallFontName { get; set; }

        /// <summary>
        /// Gets or sets the size of the small font.
        /// </summary>
        public float SmallFontSize { get; set; }

        /// <summary>
        /// Gets a large font for use.
        /// </summary>
        /// <param name="style">The style.</param>
        public Font GetLargeFont(FontStyle style)
        {
            // Each call builds a new Font; the caller owns it and must dispose it.
            return new Font(LargeFontName, LargeFontSize, style);
        }
        /// <summary>
        /// Gets a medium font for use.
        /// </summary>
        /// <param name="style">The style.</param>
        public Font GetMediumFont(FontStyle style)
        {
            // A font name the system lacks makes Font fall back to a substitute family; a size of
            // zero or less throws.
            return new Font(MediumFontName, MediumFontSize, style);

        }
        /// <summary>
        /// Gets a default font for use.
        /// </summary>
        /// <param name="style">The style.</param>
        public Font GetDefaultFont(FontStyle style = FontStyle.Regular)
        {
            return new Font(DefaultFontName, DefaultFontSize, style);

        }
        /// <summary>
        /// Gets a Small font for use.
        /// </summary>
        /// <param name="style">The style.</param>
        public Font GetSmallFont(FontStyle style = FontStyle.Regular)
        {
            return new Font(SmallFontName, SmallFontSize, style);
        }
    }

}
