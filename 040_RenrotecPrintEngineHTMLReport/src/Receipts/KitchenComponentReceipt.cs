/*
 * Builds a kitchen ticket as a single string of printer command text and sends it to a receipt
 * printer. RenderHTML assembles the ticket from top to bottom: a check header, the ordered items
 * and notes, a footer, an optional list of notify stations, the printer name, and a paper cut. The
 * item sections come from ExplodeItemToFormattedLines, which splits each item's components and
 * serving options into width-limited lines. RenderItemDetail concatenates those lines, for both
 * the main list and the notify list. The Epson sequencer supplies every alignment, font, colour
 * and box command, and PageCharacterWidth is the width behind all layout arithmetic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CyvoFen.Core.DTO.Data;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Renrotec.PrintEngine.HTMLReport.DataFormatter;
using CyvoFen.Core.Localization;
using System.Text.RegularExpressions;

using Renrotec.PrintEngine.HTMLReport.Interfaces.Enums;

using Renrotec.PrintEngine.HTMLReport.CommandSequencers;

namespace Renrotec.PrintEngine.HTMLReport.Receipts
{
    public class KitchenComponentReceipt : GenericReceipt
    {
        #region Private Settings
        /// <summary>
        /// Command generator shared by every render step; its PageCharacterWidth is set once from
        /// the document's column width in the constructor.
        /// </summary>
        internal IPrinterCommandSequence _sequencer;

        /// <summary>
        /// Set by RenderData when every ordered item is take-away, and read afterwards by
        /// RenderAreaAndExpedite; nothing in this class sets it back to false.
        /// </summary>
        private bool isToGoCheck;
	    private const char DELIVERY_TOGO_CHAR = '^';
	    private const char EXPEDITE_CHAR = '*';
        private const char DASH_CHAR = '-';
        private const char NOTE_CHAR = '#';
        private const string DELIVERY = "DELIVERY";
        private const string TOGO_CHECK = "TO GO";
	    private const string TOGO_ITEM = "^^ TO GO ^^";
        private const string DELIVERY_TOGO_FORMAT = "{0} {1} {0}";
        private const string EXPEDITE = "** EXPEDITE **";
        private const string REDIRECTED = "-- REDIRECTED FROM --";
        private const string PICK_UP = " PICKUP: {0} ";
        private const int COMPONENT_SERVING_OPTION_INDENT = 6;
	    /// <summary>
	    /// specific width is set so that the quantity will always display in its own column
	    /// this width is set based ont the assumption the quantity values will be from 1-9.
	    /// using 3 for the value to include a trailing space after it.
	    /// </summary>
	    private const int QUANTITY_COLUMN_WIDTH = 3;
        /// <summary>
        /// Default seat column size, used when an item has no seat number and for serving-option
        /// and padding lines.
        /// </summary>
        private const int SEAT_COLUMN_WIDTH = 4;
        private const int MODIFIER_WIDTH = 3;
        /// <summary>
        /// Columns kept aside for an item indent; it is taken from the component line width and
        /// used as the memo indent.
        /// </summary>
        private const int MENU_ITEM_INDENT = 6;


        #endregion

        #region Public Properties

        public bool HasSeatNumbers { get; set; }
        public bool HideQuantities { get; set; }

        #endregion

        #region Construcor
        /// <summary>
        /// Pairs the document with an Epson sequencer sized to the document's column width, and
        /// uses the plain-text data formatter for notes and delivery details.
        /// </summary>
        public KitchenComponentReceipt(IPrintableDocument printDocument)
            : base(printDocument)
        {
            IncludePrinterNameInFooter = true;
            _sequencer = new EpsonSequencer();
            _sequencer.PageCharacterWidth = printDocument.ColumnWidth;
            _dataFormatter = new DataFormatter.Text();
            HideQuantities = false;
        }
        #endregion

        #region Methods

        #region Rendering Methods

        /// <summary>
        /// The append order is the printed order: header, then item data with tokens replaced, then
        /// footer, notify stations, the centred printer name, and finally the cut command.
        /// Non-breaking space entities are turned back into plain spaces after the whole ticket has
        /// been built.
        /// </summary>
        public override void RenderHTML()
        {
            htmlString.AppendLine(RenderCheckHeader());
            htmlString.Append(TokenReplace(RenderData()));
            htmlString.Append(RenderFooter());
            htmlString.Append(_sequencer.StartDefaultColorTextLine);
            htmlString.Append(RenderNotifyStationData());
            htmlString.Append(_sequencer.SetTextAlignment(Align.Center));
            htmlString.AppendLine(string.Format("-- {0} --", CurrentPrinterName));
            htmlString.Append(_sequencer.SetTextAlignment(Align.Left));
            htmlString.Append(_sequencer.CutReceipt);
            htmlString = htmlString.Replace(@"&nbsp;", " ");
        }

        /// <summary>
        /// Opens with three blank lines. A large guest identifier block is added only when the
        /// print option is on and the identifier is not blank after trimming. Three left/right rows
        /// follow, and the guest name is boxed at the end when one is present.
        /// </summary>
        private string RenderCheckHeader()
        {
            string guestInfo = string.Empty;

            if (!string.IsNullOrEmpty(Check.GuestName))
            {
                guestInfo = Check.GuestName;
            }

            // Falls back to the localized GUEST text when the check carries no server name.
            string serverName = string.IsNullOrEmpty(Check.ServerName) ?
                GeneralResource.GUEST : Check.ServerName;
            var date = _currentTimeOnNSOEServer.ToShortDateString();
	        var time = _currentTimeOnNSOEServer.ToShortTimeString();
            StringBuilder detail = new StringBuilder();

            detail.Append(_sequencer.NewLine);
            detail.Append(_sequencer.NewLine);
            detail.Append(_sequencer.NewLine);

            if (Check.PrintOptions.IncludeGuestIdentifier
                && !string.IsNullOrEmpty(Check.GuestIdentifier) && Check.GuestIdentifier.Trim() != "")
            {
                detail.Append(_sequencer.SetTextAlignment(Align.Center));
                detail.AppendLine(_sequencer.FontSize("IDENTIFIER:", FontSize.Large));
                detail.AppendLine(_sequencer.FontSize(Check.GuestIdentifier.Trim(), FontSize.ExtraLarge));
                detail.AppendLine(_sequencer.SeparatorLine(_sequencer.PageCharacterWidth, DASH_CHAR));
            }


            detail.Append(_sequencer.SetTextAlignment(Align.Left));
            detail.AppendLine(LeftRightTextFullWidth(date, time, ' '));

            detail.AppendLine(LeftRightTextFullWidth(serverName, string.Format("TABLE #: {0}", Check.TableNumber), ' '));

            // A party size of 0 prints as "--" instead of a number.
            detail.Append(LeftRightTextFullWidth(string.Format("CHK#: {0}", Check.CheckNumber),
                                                 string.Format("# PARTY: {0}",
                                                               Check.NumberInParty == 0
                                                                   ? "--"
                                                                   : Check.NumberInParty.ToString()), ' '));

            if (!string.IsNullOrEmpty(guestInfo))
            {
                detail.Append(_sequencer.NewLine);
                detail.Append(_sequencer.BoxText(_sequencer.PageCharacterWidth, DASH_CHAR, Align.Center, guestInfo));
            }
            return detail.ToString();
        }

        /// <summary>
        /// Produces the large-font body of the ticket, which holds the redirect notice, area and
        /// expedite banners, items, notes, delivery details and pickup time.
        /// </summary>
        protected override string RenderData()
        {
	        if (Check.OrderedItems.Count > 0)
	        {
				// The check is marked to-go only when the count of take-away items equals the
				// total item count. This must happen before RenderAreaAndExpedite is called below,
				// because that method reads the flag.
				if (Check.OrderedItems.Count == Check.OrderedItems.Where(oi => oi.IsTakeAway).Count())
			        isToGoCheck = true;
	        }

			StringBuilder sb = new StringBuilder();
            StringBuilder menuItems = new StringBuilder();

            // Compares case-insensitively with the first destination printer. When the ticket is
            // printing somewhere else, a starred box names the printer it was meant for.
            if (string.Compare(CurrentPrinterName, DestinationPrinterNames[0], true) != 0)
                menuItems.AppendLine(_sequencer.BoxText(_sequencer.PageCharacterWidth, EXPEDITE_CHAR, Align.Center, REDIRECTED,
                                        DestinationPrinterNames[0]));

            menuItems.AppendLine(RenderAreaAndExpedite());

            if (_printDocument.SupportsInvertedText)
            {
                // Line height is raised only on printers with inverted text and reset to 0 once
                // the items are written.
                menuItems.Append(_sequencer.SetLineHeight(110));
            }

            // Reverses the shared PrintItems list in place, so the list stays reversed after this
            // call.
            PrintItems.Reverse();
            menuItems.Append(RenderItemDetail(PrintItems, FormattedOrderItemLine.OutputFormat.Standard));
            menuItems.Append(_sequencer.SetLineHeight(0));

            menuItems.Append(_sequencer.SetTextAlignment(Align.Left));
			menuItems.Append(_sequencer.StartDefaultColorTextLine);
            // All notes are formatted one by one and then placed together in one box drawn with
            // '#'.
            if (Check.Notes != null && Check.Notes.Count > 0)
            {
                List<string> notes = new List<string>();
                foreach (ReceiptNote note in Check.Notes)
                {
                    notes.Add(_dataFormatter.Note(note, string.Empty));
                }
                menuItems.Append(_sequencer.BoxText(_sequencer.PageCharacterWidth, NOTE_CHAR, Align.Left, notes.ToArray()));
            }
            if (Check.DeliveryInformation != null)
            {
                menuItems.AppendLine(_sequencer.BoxText(_sequencer.PageCharacterWidth, NOTE_CHAR, Align.Left,
                                                  _dataFormatter.DeliveryInfo(Check.DeliveryInformation, default(Guid))));
            }

            if (Check.PickUpTime.HasValue)
            {
                // The "g" format gives the general date with short time, in the current culture.
                var displayString = string.Format(PICK_UP, Check.PickUpTime.Value.ToString("g"));

                menuItems.Append(_sequencer.SetTextAlignment(Align.Center));
                // Inverted text is used where the printer supports it, bold text otherwise.
                menuItems.AppendLine(_printDocument.SupportsInvertedText ? _sequencer.InvertText(displayString) : _sequencer.Embolden(displayString));
                menuItems.Append(_sequencer.NewLine);
                menuItems.Append(_sequencer.SetTextAlignment(Align.Left));
            }

            // Wraps the whole body, including the command codes already in it, in a single
            // large-font call.
            sb.Append(_sequencer.FontSize(menuItems.ToString(), FontSize.Large));
            return sb.ToString();
        }
        
        /// <summary>
        /// Draws a dash separator, then a centred large line with the check number and table
        /// number.
        /// </summary>
        private string RenderFooter()
        {
            StringBuilder detail = new StringBuilder();
            detail.AppendLine(_sequencer.SeparatorLine(_sequencer.PageCharacterWidth, DASH_CHAR));
            detail.Append(_sequencer.SetTextAlignment(Align.Center));
            detail.AppendLine(_sequencer.FontSize(string.Format("CHECK {0} @ {1}", Check.CheckNumber, Check.TableNumber),FontSize.Large));
            detail.Append(_sequencer.SetTextAlignment(Align.Left));
            return detail.ToString();

        }

        /// <summary>
        /// Lists coursed items under each notify printer, in a box narrower than the page and
        /// centred on it. Returns an empty string when there are no coursed items.
        /// </summary>
        private string RenderNotifyStationData()
        {
            string notifyList = string.Empty;
            if (Check.CoursedOrderedItems != null && Check.CoursedOrderedItems.Count > 0)
            {
                // Groups items by each metadata entry, so an item with two entries appears under
                // both printers.
                var notifyStation = from sl in Check.CoursedOrderedItems
                                    from m in sl.Metadata
                                    group sl by m into g
                                    select new { Printer = g.Key, Items = g };

                StringBuilder fullList = new StringBuilder();
                int containerWidth = NotifyStationsContainerWidth;
                foreach (var notify in notifyStation)
                {
                    /* <header> */
                    fullList.Append(_sequencer.BoxText(containerWidth, _sequencer.StandardSeparatorCharacter, Align.Center, notify.Printer));
                    /* </header> */
                    fullList.AppendLine(RenderItemDetail(notify.Items.Select(i => i).ToList(), FormattedOrderItemLine.OutputFormat.NotifyList));
                }

                // Example: on a 42-column page the container is 33 wide, so the list is indented
                // (42-33)/2 = 4 columns.
                int indentationToCenter = (_sequencer.PageCharacterWidth - containerWidth) / 2;
                // Removes the escape-sequence commands that match this pattern from the boxed
                // list, so that indenting works on plain text.
                string fullListWithoutFormatting = Regex.Replace(fullList.ToString(), "\u001B" + @"[234!arBG]\d?[" + EpsonSequencer.StartChar + EpsonSequencer.EndChar + @"]", "");
                notifyList = _sequencer.IndentLeft(indentationToCenter, fullListWithoutFormatting); //we could just append when printing. best in one item.
            }
            if (!string.IsNullOrEmpty(notifyList))
            {
                // A full-width separator and a new line come before the list only when there is
                // something to show.
                return _sequencer.SeparatorLine(_sequencer.PageCharacterWidth, _sequencer.StandardSeparatorCharacter) + _sequencer.NewLine + notifyList;
            }
            return notifyList;
        }

        #region Formatting Common Functions
        private int NotifyStationsContainerWidth
        {
            // Example: a 42-column page gives 42 * 0.8 = 33.6, which is truncated to 33.
            get { return (int)(_sequencer.PageCharacterWidth *.8M); }
        }
        private int NotifyStationsTextWidth
        {
            // Four columns narrower than the container, so 33 becomes 29.
            get { return NotifyStationsContainerWidth - 4; }
        }
        #endregion

        /// <summary>
        /// Boxes the area name across the full width, then adds a centred banner when there are
        /// expedite reasons, a delivery order or a to-go check.
        /// </summary>
        private string RenderAreaAndExpedite()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(

                _sequencer.BoxText(_sequencer.PageCharacterWidth, _sequencer.StandardSeparatorCharacter, Align.Center, Check.AreaName));
            StringBuilder expedite = new StringBuilder();
            if (!string.IsNullOrEmpty(Check.ExpediteReasons))
            {
                expedite.AppendLine(EXPEDITE);
                expedite.AppendLine(Check.ExpediteReasons);
            }

            // The order type is matched case-insensitively against "delivery".
            bool isDelivery = string.Compare(Check.OrderType, "delivery", true) == 0;

            if (isDelivery || isToGoCheck)
            {
                // Delivery takes precedence over to-go. Either one prints as five carets, the
                // word, then five carets, for example "^^^^^ DELIVERY ^^^^^".
                if (isDelivery)
                    expedite.AppendLine(string.Format(DELIVERY_TOGO_FORMAT, new string(DELIVERY_TOGO_CHAR, 5), DELIVERY));
                else if (isToGoCheck)
                    expedite.AppendLine(string.Format(DELIVERY_TOGO_FORMAT, new string(DELIVERY_TOGO_CHAR, 5), TOGO_CHECK));
            }

            if (expedite.Length > 0)
            {
                sb.Append(_sequencer.SetTextAlignment(Align.Center));
                // Red text is used when the printer supports colour, inverted text when it
                // supports only inversion, and bold text otherwise. The default colour is restored
                // after the red text.
                if (_printDocument.SupportsColor || _printDocument.SupportsInvertedText)
                {
                    if (_printDocument.SupportsColor)
                    {
                        sb.Append(_sequencer.StartRedColorTextLine); 
                        sb.Append(expedite.ToString());
                        sb.Append(_sequencer.StartDefaultColorTextLine);
                    }
                    else
                    {
                        sb.Append(_sequencer.InvertText(expedite.ToString()));
                    }
                }
                else
                {
                    sb.Append(_sequencer.Embolden(expedite.ToString()));
                }
                sb.Append(_sequencer.SetTextAlignment(Align.Left));
            }
            return sb.ToString();

        }

        /// <summary>
        /// Concatenates the exploded lines of each item, one output line per formatted line. The
        /// caller chooses Standard or NotifyList format, and that choice controls seat headers and
        /// which lines are dropped.
        /// </summary>
        private string RenderItemDetail(List<OrderedMenuItem> printItems, FormattedOrderItemLine.OutputFormat printFormat)
        {
            StringBuilder itemDetail = new StringBuilder();
            string lastSeat = string.Empty;
            foreach (OrderedMenuItem oi in printItems)
            {
                /*
                 *  this feels like a mess, adjusting figures later because this rendering happens in stages
                 *  later components explode into the subcomponent, etc
                 */
                if (printFormat == FormattedOrderItemLine.OutputFormat.Standard && Check.PrintOptions.GroupBySeatNumber)
                {
                    // Seat headers appear only in the main list with grouping on. lastSeat tracks
                    // the previous item, so a header is printed only when the seat changes between
                    // neighbouring items.
                    itemDetail.Append(_sequencer.SetTextAlignment(Align.Left));
                    itemDetail.Append(SeatingGroupHeader(oi.SeatNumber, lastSeat));
                    lastSeat = oi.SeatNumber;
                }
                var lines = ExplodeItemToFormattedLines(oi, printFormat, Check.PrintOptions.GroupBySeatNumber);

                /*
                 *  *** strong assumption here that we're only going take our prep station changes for notify station groups, 
                 *  and we're not differentiating anymore ****
                 */
                if (printFormat == FormattedOrderItemLine.OutputFormat.NotifyList)
                {
                    //omit any lines which are empty and flagged as modifier lines as we know they're empty for notify stations
                    lines = lines.Where(l => !(l.HasNoContent)).ToList();
                }
                // Each item's block is made to end with a new line so that the next item starts on
                // its own line.
                lines.ForEach(l =>
                                  {
                                      itemDetail.AppendLine(l.Output);
                                  });
                if (!itemDetail.ToString().EndsWith(_sequencer.NewLine))
                    itemDetail.Append(_sequencer.NewLine);
                if (!itemDetail.ToString().EndsWith(_sequencer.NewLine))
                    itemDetail.Append(_sequencer.NewLine);
            }

			// Resets the colour so that red serving-option text does not carry into what follows.
			itemDetail.Append(_sequencer.StartDefaultColorTextLine);
            // Collapses each pair of adjacent new lines into one, working left to right without
            // overlap, so three in a row leave two.
            return itemDetail.ToString().Replace(string.Format("{0}{0}", _sequencer.NewLine), _sequencer.NewLine);
        }

        /// <summary>
        /// Returns nothing for an empty seat or a repeat of the previous seat. Otherwise it returns
        /// a centred, bold, large "* SEAT n *" line between default-colour commands.
        /// </summary>
        private string SeatingGroupHeader(string seat, string lastSeat)
        {
            if (string.IsNullOrEmpty(seat) || seat == lastSeat)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
			sb.Append(_sequencer.StartDefaultColorTextLine);
            sb.Append(_sequencer.SetTextAlignment(Align.Center));
            sb.AppendLine(_sequencer.FontSize(_sequencer.Embolden(string.Format("* SEAT {0} *", seat)), FontSize.Large));
            sb.Append(_sequencer.SetTextAlignment(Align.Left));
			sb.Append(_sequencer.StartDefaultColorTextLine);
            return sb.ToString();
        }

        /// <summary>
        /// Render each menu item as an item produced out of individual lines
        /// rather than a string with new lines skipped in. ***THIS FEELS LIKE A HACK***
        /// The order must be preserved going outof this so more printable - structured items
        /// are the way to go.
        /// </summary>
        /// <param name="oi"></param>
        /// <param name="printFormat"></param>
        /// <param name="groupBySeat"></param>
        /// <returns></returns>
        private List<FormattedOrderItemLine> ExplodeItemToFormattedLines(OrderedMenuItem oi, FormattedOrderItemLine.OutputFormat printFormat, bool groupBySeat)
        {
            // Example: a 42-column page gives 42 - 6 - 1 = 35 columns. Printing seats without
            // grouping them takes 4 more, leaving 31, and this becomes baseWidth for every
            // component.
            int width = _sequencer.PageCharacterWidth - MENU_ITEM_INDENT - 1;
            int notifyWidth = NotifyStationsTextWidth; //special: same calculation for accomodating space for seat numbers in both cases: width = _sequencer.PageCharacterWidth*.8M - 4;

            //correct the width of the lines based on whether we're printing out seats
            //
            //assuming either seats displayed, or groupby or both ? and just keeping the same math as in the older "String.PadRight(columnWidth - 4)" instances, except dynamic now
            if (Check.PrintOptions.PrintSeatNumbers && !Check.PrintOptions.GroupBySeatNumber)
            {
                width -= SEAT_COLUMN_WIDTH;
            }

            int baseWidth = width;
            List<FormattedOrderItemLine> lines = new List<FormattedOrderItemLine>();
            // Components print in order of category display order, then kitchen display order,
            // then the numeric placement value.
            foreach (Component item in oi.Components.OrderBy(p => p.ComponentCategoryDisplayOrder)
                .ThenBy(p => p.KitchenDisplayOrder)
                .ThenBy(p => (int)p.Placement))
            {

                // The seat column is taken from the base width for each component of the same
                // item. With seat "12", the component loses (2+1)*2 = 6 columns.
                width = baseWidth - AdjustSeatColumnWidth(item.SeatNumber);

                // Build each component name and serving options
                int adjustedWidth = (printFormat == FormattedOrderItemLine.OutputFormat.Standard ? width : notifyWidth);
                // In Standard format, serving options are 3 columns narrower than the component
                // line. Notify lists use the notify text width for both.
                int modifierWidth = (printFormat == FormattedOrderItemLine.OutputFormat.Standard ? width-MODIFIER_WIDTH : notifyWidth);

                // The quantity shows only when above 1, so "2" becomes "2  " and a quantity of 1
                // becomes three spaces. The placement tag and name follow, and the text is split
                // one column short of the line width.
                var objectLines = Utility.SplitString((string.Format("{0} ", item.Quantity > 1 ? item.Quantity.ToString() : ""))
                    .PadRight(QUANTITY_COLUMN_WIDTH, ' ') + PlacementLocationPrint(item.Placement) + item.Name, adjustedWidth-1).ToList();

                for (int i = 0; i < objectLines.Count; i++)
                {
                    string line = objectLines[i];
                    // The seat width given here comes from this component's own seat number, so it
                    // matches the width subtraction above.
                    FormattedOrderItemLine fline = new FormattedOrderItemLine(_sequencer, printFormat, adjustedWidth, FontSize.Large, AdjustSeatColumnWidth(item.SeatNumber));
                    if (i == 0)
                    {
                        //if its the first string in this group (in the one componennt to many line split output, attach its seat to it)
                        fline.Seat = (Check.PrintOptions.PrintSeatNumbers && Check.PrintOptions.GroupBySeatNumber ? item.SeatNumber : string.Empty);
                    }
                    fline.IsRed = false;
                    // Leading spaces are trimmed, so a quantity-1 line starts at the placement tag
                    // or name. The content is then padded to the full width.
                    fline.Content = (string.IsNullOrEmpty(line) ? "" : line.TrimStart(new char[]{' '})).PadRight(width);
                    fline.GroupBySeat = groupBySeat;
                    lines.Add(fline);
                }
                // Each serving option becomes red text, or bold where the printer has no colour,
                // and is split to fit the line width less the option indent.
                if (item.ServingOptions != null && item.ServingOptions.Count > 0)
                {
                    foreach (GenericOrderedItem go in item.ServingOptions)
                    {
                        var lineList = Utility.SplitString(go.Name, width - COMPONENT_SERVING_OPTION_INDENT);
                        foreach (string line in lineList)
                        {
                            FormattedOrderItemLine fline = new FormattedOrderItemLine(_sequencer, printFormat, modifierWidth, FontSize.Large, SEAT_COLUMN_WIDTH)
                                                               {
                                                                   IsRed = true,
                                                                   IsBold = !_printDocument.SupportsColor,
                                                                   Content = line.PadLeft(6)
                                                               };
                            lines.Add(fline);
                        }
                    }
                }
            }

            // When seats are printed without grouping, the seats of an item are spread one per
            // line down its lines instead of being attached per component.
            if (Check.PrintOptions.PrintSeatNumbers && !Check.PrintOptions.GroupBySeatNumber)
            {
				//reorder this menu item output with seat outside the lines
                    string[] seats = oi.SeatNumber.Split(';').Where(s => !string.IsNullOrEmpty(s)).ToArray();
                    // Example: two seats and one line give countadjust 1, so one blank line is
                    // added to carry the second seat.
                    var countadjust = seats.Count() - lines.Count;
                    if (countadjust > 0)
                    {
                        //for the lines which conatain modifiers, we need to add empty lines, since only menu item level content flows through to the seat output
                        for (var i = 0; i < countadjust; i++)
                        {
                            lines.Add(new FormattedOrderItemLine(_sequencer, printFormat, width, FontSize.ExtraLarge, SEAT_COLUMN_WIDTH));
                        }
                    }

                    for (int x = 0; x < seats.Count(); x++)
                    {
                        lines[x].Seat = seats[x];
                    }
            }

            return lines;
        }

        private int GetRedWidth(int width)
        {
            if (!_printDocument.SupportsColor)
                return width;
            else
                return width--;
        }

        /// <summary>
        /// Builds an underlined "MEMO:" heading followed by each memo on its own line, all indented
        /// by the item indent. Returns a single space when there are no memos.
        /// </summary>
        private string OrderItemMemos(OrderedMenuItem oi)
        {
            if (oi.Memos != null && oi.Memos.Count > 0)
            {
                var memo = new List<string> { _sequencer.Underline("MEMO:") };
                memo.AddRange(oi.Memos.ToArray());
                var resultString = string.Join(_sequencer.NewLine, memo.ToArray());
                return _sequencer.IndentLeft(MENU_ITEM_INDENT, resultString);
            }
            return " ";
        }

        #endregion

        #region Receit / Check Common Functions

        /// <summary>
        /// Gives the short tag for each placement. Any tag not listed here prints nothing.
        /// </summary>
        private string PlacementLocationPrint(Component.PlacementLocationTag tag)
        {
            string placementLocation = string.Empty;

            switch (tag)
            {
                case Component.PlacementLocationTag.Left:
                    placementLocation = "(L)";
                    break;
                case Component.PlacementLocationTag.Right:
                    placementLocation = "(R)";
                    break;
                case Component.PlacementLocationTag.TopLeft:
                    placementLocation = "(TL)";
                    break;
                case Component.PlacementLocationTag.BottomLeft:
                    placementLocation = "(BL)";
                    break;
                case Component.PlacementLocationTag.TopRight:
                    placementLocation = "(TR)";
                    break;
                case Component.PlacementLocationTag.BottomRight:
                    placementLocation = "(BR)";
                    break;
            }

            return placementLocation;
        }

        /// <summary>
        /// Fits left and right text into one page-wide line. When both do not fit, the left text is
        /// shortened and marked with "...".
        /// </summary>
        private string LeftRightTextFullWidth(string left, string right, char fillCharacter = ' ')
        {
            int overFlow = (left.Length + right.Length) - _sequencer.PageCharacterWidth;
            if (overFlow > 0)
            {
                // Example: on a width of 10, "ABCDEFGH" with "12:30" overflows by 3, so 6
                // characters are removed and "..." is added, giving "AB...12:30". A left part too
                // short for that is cut by the overflow only, so "ABC" with "123456789" becomes
                // "A123456789".
                int fillSpace = overFlow + 3;

                if (left.Length >= fillSpace)
                    left = left.Substring(0, (left.Length - (fillSpace))) + "...";
                else
                    left = left.Substring(0, left.Length - (overFlow > left.Length ? left.Length : overFlow));
            }

            return (left + right.PadLeft(_sequencer.PageCharacterWidth - left.Length, fillCharacter));
        }


        /// <summary>
        /// Sizes the seat column from the longest seat in a ';'-separated list, as twice that
        /// length plus one. For example, "3;105" gives (3+1)*2 = 8. An empty string keeps the
        /// default of 4.
        /// </summary>
        private int AdjustSeatColumnWidth(string SeatNumber)
        {
            int colWidth = SEAT_COLUMN_WIDTH;
            if (SeatNumber != string.Empty)
            {
                colWidth = Convert.ToInt32((from s in SeatNumber.Split(';')
                                            where !string.IsNullOrEmpty(s)
                                            select new { Length = s.Length }
                                                into s
                                                orderby s.Length descending
                                                select s).FirstOrDefault().Length + 1) * 2;
            }
            return colWidth;
        }

        #endregion

        /// <summary>
        /// Sends the built command text to the printer unchanged.
        /// </summary>
        public override void Print()
        {
            _printDocument.SendRawString(SourceHTML);
        }

        public override string FormattedPlainText
        {
            // The same ticket with the sequencer's formatting commands removed.
            get { return _sequencer.RemoveFormatting(SourceHTML); }
        }

        #endregion

        #region Process Methods
        #endregion
    }
}
