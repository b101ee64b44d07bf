using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Renrotec.PrintEngine.HTMLReport.Interfaces.Enums;
using System.Text;

namespace Renrotec.PrintEngine.HTMLReport.DataFormatter
{
    /// <summary>
    /// One order line: quantity column, then content, then an optional seat tag, wrapped in color,
    /// alignment and font size commands.
    /// </summary>
    internal class FormattedOrderItemLine
    {
        private const int DS_QUANTITY_COLUMN_WIDTH = 3;
        private const int SS_QUANTITY_COLUMN_WIDTH = 6;

        private IPrinterCommandSequence _sequencer;

        private FontSize _fontSize;
        private OutputFormat _printFormat;
        private int _padding;

        /// <summary>
        /// Gets the column width for an order line on the current check size(font size) and printer line width
        /// </summary>
        private int ColumnWidth
        {
            // Extra-large text gets the 3-character quantity column and every other size gets 6,
            // so width stays about the same across font sizes.
            get
            {
                if (_fontSize == FontSize.ExtraLarge)
                {
                    return DS_QUANTITY_COLUMN_WIDTH;
                }
                else
                {
                    return SS_QUANTITY_COLUMN_WIDTH;
                }
            }
        }

        private int SEAT_COLUMN_WIDTH = 4;


        /// <summary>
        /// Gets or sets the seat number displayed at the end of the order line.
        /// </summary>
        public string Seat { get; set; }

        /// <summary>
        /// Creates a new instance of the FormattedOrderItemLine class
        /// </summary>
        /// <param name="sequencer">The printer command sequence used to produce the output contents</param>
        public FormattedOrderItemLine(IPrinterCommandSequence sequencer, OutputFormat printFormat, int padding, FontSize fontSize, int seatWidth = 4)
        {
            _sequencer = sequencer;
            _printFormat = printFormat;
            SEAT_COLUMN_WIDTH = seatWidth;
            Seat = "";
            Content = "";

            // Notify lists always use default size and no padding, whatever is passed in.
            if (printFormat == OutputFormat.NotifyList)
            {
                _fontSize = FontSize.Default;
                _padding = 0;
            }
            else
            {
                _fontSize = fontSize;
                _padding = padding;
            }
        }


        public bool HasNoContent
        {
            // Content must be non-null, or Trim throws; the constructor starts it as empty.
            get { return string.IsNullOrEmpty(this.Content.Trim()); }
        }

        /// <summary>
        /// Gets the main content of the item label (display value)
        /// </summary>
        public string Content { get; set; }


        /// <summary>
        /// Gets or sets the line's font size
        /// </summary>
        private FontSize FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }


        public bool IsBold { get; set; }

        public bool IsRed { get; set; }

        /// <summary>
        /// Gets or sets the quantity of this line item
        /// </summary>
        public int? Quantity { get; set; }

        /// <summary>
        /// Gets or sets whether the seat number should be grouped with the item or moved to the bottom of the group
        /// </summary>
        public bool GroupBySeat { get; set; }

        /// <summary>
        /// Gets the output contents for the item line
        /// </summary>
        public string Output
        {
            get
            {
                // Pads content on the right to the given width; longer content is never cut.
                string outputValue = _padding > 0 ?
                    this.Content.PadRight(_padding) :
                    this.Content;

                
                StringBuilder outputBuilder = new StringBuilder();

                outputBuilder.Append(IsRed ? _sequencer.StartRedColorTextLine : _sequencer.StartDefaultColorTextLine);
                outputBuilder.Append(_sequencer.SetTextAlignment(Align.Left));

                if (Quantity != null)
                {
                    // Quantity is padded into its column; a missing quantity becomes spaces of the
                    // same width so the content stays aligned.
                    outputBuilder.Append(((int)Quantity).ToString().PadRight(ColumnWidth));
                }
                else
                {
                    outputBuilder.Append(new string(' ', ColumnWidth));
                }

                outputBuilder.Append(IsBold ? _sequencer.Embolden(outputValue) : outputValue);


                // Add the seat number at the end.  So it doesn't push a long product into another line.
                if (_printFormat == OutputFormat.Standard && !string.IsNullOrEmpty(this.Seat) && GroupBySeat)
                {
                    string seatValue = string.Format("S{0}", Seat);

                    // The seat tag is always extra large; when the line is already extra large the
                    // outer size command covers it.
                    if (_fontSize != FontSize.ExtraLarge)
                    {
                        seatValue = _sequencer.FontSize(seatValue, FontSize.ExtraLarge);
                    }

                    outputBuilder.Append(" " + seatValue);
                }

                // Resets alignment and color at the end so a red line does not carry over into the
                // next one.
                outputBuilder.Append(_sequencer.SetTextAlignment(Align.Left) + _sequencer.StartDefaultColorTextLine);

                // The outer font size wraps the whole line, seat tag included.
                return _sequencer.FontSize(outputBuilder.ToString(), _fontSize);
            }
        }

        #region enums

        public enum OutputFormat
        {
            Standard,
            NotifyList
        }

        #endregion

    }
}
