/*
 * Produces a raw printer-command notice for a service display. It has three blank lines, an
 * optional guest identifier in large centered type, and three two-column header lines (date/time,
 * server/table, check/party). A separator follows, then every check note, centered, bold and
 * large. Text is built with an Epson command sequencer whose width matches the printer's column
 * width. RenderHTML appends a centered printer-name line and a cut command, and Print sends
 * SourceHTML to the printer as a raw string.
 */
using Renrotec.DAL;
using Renrotec.PrintEngine.HTMLReport.CommandSequencers;
using Renrotec.PrintEngine.HTMLReport.DataFormatter;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Renrotec.PrintEngine.HTMLReport.Interfaces.Enums;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.Localization;
using System;
using System.Text;

namespace Renrotec.PrintEngine.HTMLReport.Receipts
{
    internal class ServiceDisplayMessageReceipt : GenericReceipt
    {
        private const string SERVICE_DISPLAY_NOTE_FORMAT = "margin:8px 0px;";
        private IPrinterCommandSequence _sequencer;
        private const char DASH_CHAR = '-';
        
        public ServiceDisplayMessageReceipt(IPrintableDocument printDocument)
            : base(printDocument)
        {
            // Sets the flag used by the base receipt for the printer name in the footer.
            IncludePrinterNameInFooter = true;
            ReportHeader = ReportHTMLSource.KitchenReceiptNoHang_Header;
            _sequencer = new EpsonSequencer();
            // The sequencer width must equal the paper's column width, because separators, boxes
            // and the left/right layout all fill exactly this many characters.
            _sequencer.PageCharacterWidth = printDocument.ColumnWidth;
            _dataFormatter = new Renrotec.PrintEngine.HTMLReport.DataFormatter.Text();
        }

        public override void RenderHTML()
        {
            // Order matters: the body, then the printer-name line, then the cut, so the cut always
            // comes last.
            htmlString.Append(TokenReplace(RenderData()));
            htmlString.Append(_sequencer.StartDefaultColorTextLine);
            htmlString.Append(_sequencer.SetTextAlignment(Align.Center));
            htmlString.AppendLine(string.Format("-- {0} --", CurrentPrinterName));
            htmlString.Append(_sequencer.SetTextAlignment(Align.Left));
            htmlString.Append(_sequencer.CutReceipt);

            // Raw printer output does not interpret HTML entities, so any &nbsp; that came from
            // the header or notes becomes a plain space.
            htmlString = htmlString.Replace("&nbsp;", " ");

        }


        protected override string RenderData()
        {
            string tmpOrderServed = string.Empty;

            if (!string.IsNullOrEmpty(Check.GuestName)) tmpOrderServed = string.Format(tmpOrderServed, Check.GuestName);

            // A blank server name prints the GUEST resource text instead.
            string server = string.IsNullOrEmpty(Check.ServerName) ? GeneralResource.GUEST : Check.ServerName;
            // Date and time use the short formats of the current culture, taken from the
            // server-time field.
            string date = _currentTimeOnNSOEServer.ToShortDateString();
            string time = _currentTimeOnNSOEServer.ToShortTimeString();

            StringBuilder sb = new StringBuilder();

            sb.Append(_sequencer.NewLine);
            sb.Append(_sequencer.NewLine);
            sb.Append(_sequencer.NewLine);

            //Guest indentifier - this will display on in a specific type of notify to assist staff with 
            //delivering meals.
            if (Check.PrintOptions.IncludeGuestIdentifier && !string.IsNullOrEmpty(Check.GuestIdentifier) && Check.GuestIdentifier.Trim() != "")
            {
                // The identifier block appears only when the option is on and the identifier is
                // not blank after trimming.
                sb.Append(_sequencer.SetTextAlignment(Align.Center));
                sb.AppendLine(_sequencer.FontSize("IDENTIFIER:", FontSize.Large));
                sb.AppendLine(_sequencer.FontSize(Check.GuestIdentifier.Trim(), FontSize.ExtraLarge));
                sb.AppendLine(_sequencer.SeparatorLine(_sequencer.PageCharacterWidth, DASH_CHAR));
            }

            sb.Append(_sequencer.SetTextAlignment(Align.Left));

            //Header - Left justified text on three lines, each line has two segments.
            //Line One: {DATE} - {TIME}
            //Line Two: {# SERVERS} - TABLE #
            //Line Three: CHK # - # GUESTS

            sb.AppendLine(LeftRightTextFullWidth(date, time, ' '));
            sb.AppendLine(LeftRightTextFullWidth(server, string.Format("TABLE #: {0}", Check.TableNumber ?? ""), ' '));
            // A party size of 0 prints as "--".
            sb.Append(LeftRightTextFullWidth(string.Format("CHK#: {0}", Check.CheckNumber), string.Format("# PARTY: {0}", Check.NumberInParty == 0 ? "--" : Check.NumberInParty.ToString()), ' '));

            if (!string.IsNullOrEmpty(tmpOrderServed))
            {
                sb.Append(_sequencer.NewLine);
                sb.Append(_sequencer.BoxText(_sequencer.PageCharacterWidth, DASH_CHAR, Align.Center, (new[] { tmpOrderServed })));
            }
            sb.Append(_sequencer.NewLine);
            
            sb.AppendLine(_sequencer.SeparatorLine(_sequencer.PageCharacterWidth, DASH_CHAR));

            //optional message on a notify, displays after item list, from the setting type of
            //"SERVICE_DISPLAY_NOTE"
            new Renrotec.PrintEngine.HTMLReport.DataFormatter.HTML();

            // Each note is printed centered, bold and large on its own lines, and alignment is set
            // back to left after each one.
            foreach (ReceiptNote n in Check.Notes)
            {
                sb.Append(_sequencer.NewLine);
                sb.Append(_sequencer.SetTextAlignment(Align.Center));
                sb.Append(_sequencer.Embolden(_sequencer.FontSize(n.Note, FontSize.Large)));
                sb.Append(_sequencer.NewLine);
                sb.Append(_sequencer.SetTextAlignment(Align.Left));
                sb.Append(_sequencer.NewLine);
            }

            return sb.ToString();
        }

        public override void Print()
        {
            _printDocument.SendRawString(SourceHTML);
        }



        /// <summary>
        /// Puts left at the start and right flush against the right edge of PageCharacterWidth,
        /// with fill characters between. If the pair overflows by n characters, left loses n + 3
        /// characters plus an added "...", or just n characters when it is too short for that. For
        /// width 42, left 30 and right 15: n = 3, so left becomes 24 + 3 = 27 characters and the
        /// line is 42.
        /// </summary>
        private string LeftRightTextFullWidth(string left, string right, char fillCharacter = ' ')
        {
            int length = (left.Length + right.Length) - _sequencer.PageCharacterWidth;

            if (length > 0)
            {
                int ellipsisSize = (length + 3);

                if (left.Length >= ellipsisSize)
                {
                    left = left.Substring(0, (left.Length - ellipsisSize)) + "...";
                }
                else
                {
                    // When left is shorter than the overflow, it becomes empty and right is
                    // returned padded to the full width.
                    left = left.Substring(0, (left.Length - ((length > left.Length) ? left.Length : length)));
                }
            }

            return left + right.PadLeft((_sequencer.PageCharacterWidth - left.Length), fillCharacter);
        }
 
    }

}
