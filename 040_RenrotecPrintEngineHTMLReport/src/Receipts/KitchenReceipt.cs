/*
 * Builds a kitchen ticket for one check as a single string of printer command sequences and later
 * sends it to the printer unchanged. RenderHTML appends the header, the data body, the footer, a
 * notify-stations block, the printer name and a cut command to the inherited htmlString, in that
 * order. RenderData sends the check's print items through RenderItemDetail, which lists them
 * either by course or directly. ExplodeItemToFormattedLines turns each item into
 * FormattedOrderItemLine rows for its name, order type, serving options, components and seats.
 * Every width comes from _sequencer.PageCharacterWidth. isToGoCheck is set in RenderData before
 * RenderAreaAndExpedite reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.Localization;
using Renrotec.PrintEngine.HTMLReport.DataFormatter;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Renrotec.PrintEngine.HTMLReport.Interfaces.Enums;
using Renrotec.PrintEngine.HTMLReport.CommandSequencers;
using DAL = Renrotec.DAL;

namespace Renrotec.PrintEngine.HTMLReport.Receipts
{
    /// <summary>
    /// Check, PrintItems, htmlString, _printDocument, _dataFormatter, DestinationPrinterNames and
    /// CurrentPrinterName are not declared here. This class uses them as inherited state.
    /// </summary>
    public class KitchenReceipt : GenericReceipt
    {
        /// <summary>
        /// Set once in the constructor. Every escape sequence, box, separator and width in this
        /// class goes through it, so replacing it changes both the command bytes and the page
        /// width.
        /// </summary>
        internal IPrinterCommandSequence _sequencer;

        /// <summary>
        /// Set to true in RenderData only when the check has at least one ordered item and every
        /// item is take-away. This class never sets it back to false.
        /// </summary>
        private bool isToGoCheck;

        // add format placeholder characters to display in receipt
        private const char DELIVERY_TOGO_CHAR = '^';
        /// <summary>
        /// Border character for the box that names the redirected-from printer.
        /// </summary>
        private const char EXPEDITE_CHAR = '*';
        /// <summary>
        /// Fill character for the full-width dash separators in the header and footer.
        /// </summary>
        private const char DASH_CHAR = '-';
        private const char EQUAL_CHAR = '=';
        /// <summary>
        /// Border character for the boxes around check notes, delivery details and the check memo.
        /// </summary>
        private const char NOTE_CHAR = '#';

        private const string DELIVERY = "DELIVERY";
        private const string TOGO_CHECK = "TO GO";

        /// <summary>
        /// Per-item banners. One is added only when an item's own order type differs from the
        /// check's order type.
        /// </summary>
        private const string TOGO_ITEM = "^^ TO GO ^^";
        private const string DINEIN_ITEM = "^^ DINE IN ^^";
        private const string DELIVERY_ITEM = "^^ DELIVERY ^^";
        
        /// <summary>
        /// {0} appears on both sides of the word. Five '^' characters with DELIVERY give "^^^^^
        /// DELIVERY ^^^^^".
        /// </summary>
        private const string DELIVERY_TOGO_FORMAT = "{0} {1} {0}";
        private const string EXPEDITE = "** EXPEDITE **";
        private const string REDIRECTED = "-- REDIRECTED FROM --";
        /// <summary>
        /// Filled with the pickup time in the general short date/time pattern ("g"). The spaces on
        /// each side pad the inverted or bold banner.
        /// </summary>
        private const string PICK_UP = " PICKUP: {0} ";
                
        // Define the indent value for quantity matrix children
        private const int COMPONENT_SERVING_OPTION_INDENT = 6;

        // Define column widths
        private const int QUANTITY_COLUMN_WIDTH = 3;
        /// <summary>
        /// Seat column width used when an item has no seat number. It is also the fixed seat width
        /// for order-type, serving-option, component and seat-list lines.
        /// </summary>
        private const int SEAT_COLUMN_WIDTH = 4;
        /// <summary>
        /// The add/extra/no prefix is padded to this width, so component names start in the same
        /// column.
        /// </summary>
        private const int MODIFIER_WIDTH = 3;
        /// <summary>
        /// Subtracted from the page width when sizing item text. It is also the left indent for
        /// item memos.
        /// </summary>
        private const int MENU_ITEM_INDENT = 6;

        public bool HasSeatNumbers { get; set; }

        /// <summary>
        /// When true, no line of an item gets a Quantity, so the quantity column stays empty.
        /// </summary>
        public bool HideQuantities { get; set; }

        /// <summary>
        /// Sets up text output: a text data formatter and an Epson sequencer whose line width is
        /// the document's column width.
        /// </summary>
        public KitchenReceipt(IPrintableDocument printDocument)
            : base(printDocument)
        {
            IncludePrinterNameInFooter = true;
            _sequencer = new EpsonSequencer() { PageCharacterWidth = printDocument.ColumnWidth };

            // Used to format check notes and delivery information into plain text before they are
            // boxed.
            _dataFormatter = new DataFormatter.Text();
            this.HideQuantities = false;
        }

        /// <summary>
        /// Order matters. The body is wrapped in a large font that carries its own trailers, the
        /// default color is restored before the notify block, and alignment is set back to left
        /// before the cut. The final replace turns every "&amp;nbsp;" in the whole builder into a
        /// space, including text added before this call.
        /// </summary>
        public override void RenderHTML()
        {
            htmlString.AppendLine(this.RenderCheckHeader());
            // TokenReplace runs on the data body only. Tokens in the header, footer or notify
            // block are left as they are.
            htmlString.Append(TokenReplace(RenderData()));
            htmlString.Append(this.RenderFooter());
            htmlString.Append(_sequencer.StartDefaultColorTextLine);
            
            htmlString.Append(this.RenderNotifyStationData());
            htmlString.Append(this._sequencer.SetTextAlignment(Align.Center));
            // Prints the printer that produced the ticket, centered between dashes, just above the
            // cut.
            htmlString.AppendLine("-- " + CurrentPrinterName + " --");

            htmlString.Append(this._sequencer.SetTextAlignment(Align.Left));
            htmlString.Append(this._sequencer.CutReceipt);
            htmlString = htmlString.Replace("&nbsp;", " ");
        }

        /// <summary>
        /// Produces three blank lines, then an optional large guest identifier block, date/time,
        /// server/table and check/party rows, and an optional boxed guest name.
        /// </summary>
        private string RenderCheckHeader()
        {
            var date = _currentTimeOnNSOEServer.ToShortDateString();
            var time = _currentTimeOnNSOEServer.ToShortTimeString();
            var guestName = string.Empty;

            if (!string.IsNullOrEmpty(Check.GuestName))
            {
                guestName = Check.GuestName;
            }

            // An empty server name is shown as the localized GUEST text.
            var serverName = string.IsNullOrEmpty(Check.ServerName)
                ? GeneralResource.GUEST
                : Check.ServerName;

            var txtsb = new StringBuilder();
            txtsb.Append(this._sequencer.NewLine);
            txtsb.Append(this._sequencer.NewLine);
            txtsb.Append(this._sequencer.NewLine);

            // The identifier must contain at least one non-whitespace character, because
            // whitespace-only values fail the Trim comparison.
            if (Check.PrintOptions.IncludeGuestIdentifier &&
                !string.IsNullOrEmpty(Check.GuestIdentifier) &&
                Check.GuestIdentifier.Trim() != "")
            {
                txtsb.Append(_sequencer.SetTextAlignment(Align.Center));
                txtsb.AppendLine(_sequencer.FontSize("IDENTIFIER:", FontSize.Large));
                // Each line of the identifier is wrapped into chunks of 21 characters or fewer.
                // Each chunk is printed on its own extra-large line.
                foreach (var textPerLine in Check.GuestIdentifier.Trim().Split(new[] { "\n" }, StringSplitOptions.None))
                {
                    var identifiers = StringExtensions.WrapStringToWords(textPerLine, 21).ToList();
                    foreach (var identifier in identifiers)
                    {
                        txtsb.AppendLine(_sequencer.FontSize(identifier, FontSize.ExtraLarge));
                    }
                }
                txtsb.AppendLine(_sequencer.SeparatorLine(this._sequencer.PageCharacterWidth, DASH_CHAR));
            }
            txtsb.Append(this._sequencer.SetTextAlignment(Align.Left));
            // LeftRightTextFullWidth puts the first text at the left margin and right-aligns the
            // second, trimming the left text when the pair is wider than the page.
            txtsb.AppendLine(this.LeftRightTextFullWidth(date, time));
            txtsb.AppendLine(this.LeftRightTextFullWidth(serverName, string.Format("TABLE #: {0}", Check.TableNumber ?? "")));
            // A party size of zero is printed as "--" instead of 0.
            txtsb.Append(this.LeftRightTextFullWidth(string.Format("CHK#: {0}", Check.CheckNumber),
                string.Format("# PARTY: {0}", Check.NumberInParty != 0 ? Check.NumberInParty.ToString() : "--")));
            if (!string.IsNullOrEmpty(guestName))
            {
                txtsb.Append(this._sequencer.NewLine);
                txtsb.Append(this._sequencer.BoxText(this._sequencer.PageCharacterWidth, DASH_CHAR,
                    Align.Center, new[] { guestName }));
            }
            
            return txtsb.ToString();
        }

        /// <summary>
        /// Builds the ticket body, then wraps all of it in one Large font call. The redirected box,
        /// area/expedite banner, items, notes, delivery box and pickup banner all share that font.
        /// </summary>
        protected override string RenderData()
        {
            var renderedOut = new StringBuilder();
            var csb = new StringBuilder();

            if (Check.OrderedItems.Count > 0)
            {
                // An item count that equals the take-away count marks the whole check as to go.
                // RenderAreaAndExpedite then prints the TO GO banner.
                if (Check.OrderedItems.Count ==
                    Check.OrderedItems.Where(oi => oi.IsTakeAway).Count())
                {
                    isToGoCheck = true;
                }
            }

            // A case-insensitive comparison against the first destination printer. When the ticket
            // prints somewhere else, a boxed notice names the intended printer.
            // DestinationPrinterNames must have at least one entry.
            if (string.Compare(this.CurrentPrinterName, this.DestinationPrinterNames[0], true) != 0)
            {
                csb.AppendLine(this._sequencer.BoxText(this._sequencer.PageCharacterWidth, EXPEDITE_CHAR,
                    Align.Center, new[] { REDIRECTED, DestinationPrinterNames[0] }));
            }

            csb.Append(this.RenderAreaAndExpedite());

            if (_printDocument.SupportsInvertedText)
            {
                // Extra line spacing applies only on printers that support inverted text. It is
                // reset to 0 after the items.
                csb.Append(this._sequencer.SetLineHeight(110));
            }

            // Reverse the item list so that the items are output in the order that they came in.
            PrintItems.Reverse();

            // The Reverse call above changes PrintItems in place, so anything that reads
            // PrintItems after RenderData sees the reversed order.
            csb.Append(this.RenderItemDetail(PrintItems, FormattedOrderItemLine.OutputFormat.Standard));

            csb.Append(this._sequencer.SetLineHeight(0));
            csb.Append(this._sequencer.SetTextAlignment(Align.Left));
            csb.Append(this._sequencer.StartDefaultColorTextLine);



            // Add the notes sections
            if (Check.Notes != null && Check.Notes.Count > 0)
            {
                var notes = new List<string>();

                foreach (var note in Check.Notes)
                {
                    // Each note is formatted on its own, and all notes then share one '#' box.
                    notes.Add(_dataFormatter.Note(note, string.Empty));
                }

                csb.Append(this._sequencer.BoxText(this._sequencer.PageCharacterWidth, NOTE_CHAR,
                    Align.Left, notes.ToArray()));
            }

            // Add delivery details
            if (Check.DeliveryInformation != null)
            {
                csb.AppendLine(this._sequencer.BoxText(this._sequencer.PageCharacterWidth, NOTE_CHAR,
                    Align.Left, new[] { _dataFormatter.DeliveryInfo(Check.DeliveryInformation) }));
            }

            if (Check.PickUpTime != null)
            {
                // Only a check with a pickup time gets this centered banner. It is inverted where
                // supported and bold otherwise.
                var pick = string.Format(PICK_UP, Check.PickUpTime.Value.ToString("g"));

                csb.Append(_sequencer.SetTextAlignment(Align.Center));
                csb.AppendLine(_printDocument.SupportsInvertedText
                    ? _sequencer.InvertText(pick)
                    : _sequencer.Embolden(pick));
                csb.Append(_sequencer.NewLine);
                csb.Append(_sequencer.SetTextAlignment(Align.Left));
            }

            // The whole body is wrapped in one Large font call, so the caller receives it as a
            // single styled block.
            renderedOut.Append(this._sequencer.FontSize(csb.ToString(), FontSize.Large));

            return renderedOut.ToString();
        }

        /// <summary>
        /// A dash separator followed by a large centered "CHECK number @ table" line. A missing
        /// table number prints as empty.
        /// </summary>
        private string RenderFooter()
        {
            var txtsb = new StringBuilder();

            txtsb.AppendLine(this._sequencer.SeparatorLine(this._sequencer.PageCharacterWidth, DASH_CHAR));
            txtsb.Append(this._sequencer.SetTextAlignment(Align.Center));

            txtsb.AppendLine(this._sequencer.FontSize(string.Format("CHECK {0} @ {1}", Check.CheckNumber, Check.TableNumber ?? ""), FontSize.Large));

            txtsb.Append(this._sequencer.SetTextAlignment(Align.Left));

            return txtsb.ToString();
        }

        /// <summary>
        /// Lists the coursed items grouped by notify station. The list sits inside centered boxes
        /// 80% of the page wide and is indented to the middle of the page. Returns an empty string
        /// when there are no coursed items.
        /// </summary>
        private string RenderNotifyStationData()
        {
            var notifyStationsOut = string.Empty;

            if (Check.CoursedOrderedItems != null && Check.CoursedOrderedItems.Count > 0)
            {
                
                // Pairs each coursed item with each of its Metadata entries and groups the pairs
                // by entry. An item with two entries is listed under both groups, and each group
                // key becomes the box title.
                var unsortedPrinterGroup = Check.CoursedOrderedItems
                    .SelectMany(sl => sl.Metadata, (sl, m) => new { sl, m })
                    .GroupBy(a => a.m, a => a.sl).Select(g => new { Printer = g.Key, Items = g });
                var notifySb = new StringBuilder();

                int containerWidth = NotifyStationsContainerWidth;

                foreach (var unsortedPrinter in unsortedPrinterGroup)
                {
                    notifySb.Append(_sequencer.BoxText(containerWidth, _sequencer.StandardSeparatorCharacter,
                        Align.Center, unsortedPrinter.Printer));

                    notifySb.AppendLine(RenderItemDetail(
                        (unsortedPrinter.Items.Select(i => i)).ToList(), FormattedOrderItemLine.OutputFormat.NotifyList));
                }

                // With a 42-character page the container is (int)33.6 = 33 wide. The indent is (42
                // - 33) / 2 = 4, with integer division dropping the remainder.
                int notifySbIndent = (_sequencer.PageCharacterWidth - containerWidth)/2;

                // Need to strip off all the leading and trailing escape sequences, these will not survive getting wrapped 
                // in the I command
                string strippedNotifyString = Regex.Replace(notifySb.ToString(), 
                    Encoding.Default.GetString(new byte[] { 27 }) + @"[234!arBG]\d?[" + EpsonSequencer.StartChar + EpsonSequencer.EndChar + "]", "");
                    
                notifyStationsOut = _sequencer.IndentLeft(notifySbIndent, strippedNotifyString);
            }

            // The separator is added only when there is notify content, so checks without coursed
            // items end without an extra rule.
            if (!string.IsNullOrEmpty(notifyStationsOut))
            {
                return _sequencer.SeparatorLine(_sequencer.PageCharacterWidth, _sequencer.StandardSeparatorCharacter)
                    + _sequencer.NewLine + notifyStationsOut;
            }
            return notifyStationsOut;
        }

        /// <summary>
        /// The width of the container box for notify stations data.
        /// </summary>
        private int NotifyStationsContainerWidth
        {
            get
            {
                // The decimal product is truncated. A 48-character page gives 38.4, which becomes
                // 38.
                return (int)(_sequencer.PageCharacterWidth * 0.8m);
            }
        }

        /// <summary>
        /// The width of the notify stations content inside the container box (this horiontally centers the text).
        /// </summary>
        private int NotifyStationsTextWidth
        {
            get
            {
                // Four characters narrower than the container, so a 38-wide box holds 34-character
                // item text.
                return NotifyStationsContainerWidth - 4;
            }
        }

        /// <summary>
        /// Boxes the area name. Below it, an optional banner holds the expedite reasons and a
        /// DELIVERY or TO GO marker, in red, inverted or bold depending on what the printer
        /// supports.
        /// </summary>
        private string RenderAreaAndExpedite()
        {
            var eaesb = new StringBuilder();
            var expediteReason = new StringBuilder();

            eaesb.Append(this._sequencer.BoxText(this._sequencer.PageCharacterWidth, this._sequencer.StandardSeparatorCharacter,
                Align.Center, Check.AreaName));

            // Any non-empty expedite reason text adds the "** EXPEDITE **" heading line above it.
            if (!string.IsNullOrEmpty(Check.ExpediteReasons))
            {
                expediteReason.AppendLine(EXPEDITE);
                expediteReason.AppendLine(Check.ExpediteReasons);
            }

            // A case-insensitive match on "delivery". When both apply, delivery takes priority
            // over the all-take-away check.
            var isDelivery = string.Compare(Check.OrderType, "delivery", true) == 0;

            if (isDelivery || this.isToGoCheck)
            {
                if (isDelivery)
                {
                    expediteReason.AppendLine(string.Format(DELIVERY_TOGO_FORMAT, new string(DELIVERY_TOGO_CHAR, 5), DELIVERY));
                }
                else if (this.isToGoCheck)
                {
                    expediteReason.AppendLine(string.Format(DELIVERY_TOGO_FORMAT, new string(DELIVERY_TOGO_CHAR, 5), TOGO_CHECK));
                }
            }

            if (expediteReason.Length > 0)
            {
                eaesb.Append(this._sequencer.SetTextAlignment(Align.Center));
                // Color is preferred. Inverted text is used only on printers without color, and
                // bold is the fallback when neither is supported.
                if (_printDocument.SupportsColor || _printDocument.SupportsInvertedText)
                {
                    if (_printDocument.SupportsColor)
                    {
                        eaesb.Append(this._sequencer.StartRedColorTextLine);
                        eaesb.Append(expediteReason.ToString());
                        eaesb.Append(this._sequencer.StartDefaultColorTextLine);
                    }
                    else
                    {
                        eaesb.Append(this._sequencer.InvertText(expediteReason.ToString()));
                    }
                }
                else
                {
                    eaesb.Append(this._sequencer.Embolden(expediteReason.ToString()));
                }
                eaesb.Append(this._sequencer.SetTextAlignment(Align.Left));
            }

            return eaesb.ToString();
        } 

        /// <summary>
        /// In course mode, courses with a real id print first in CourseOrder, and then entries
        /// whose CourseId is Guid.Empty print as a separate group. Otherwise items print in list
        /// order.
        /// </summary>
        private string RenderItemDetail(List<OrderedMenuItem> printItems, FormattedOrderItemLine.OutputFormat printFormat)
        {
            var itemDetail = new StringBuilder();

            if (Check.PrintOptions.PrintItemByCourse)
            {
                IEnumerable<DAL.DTO.CourseItem> courses;
                IEnumerable<DAL.DTO.CourseItem> noCourse;

                // The check's own course list is used when it has any entries. Otherwise
                // DefaultCourseItems supplies the grouping.
                if (Check.CourseItems.Any())
                {
                    courses = Check.CourseItems.Where(o => !o.CourseId.Equals(Guid.Empty));
                    noCourse = Check.CourseItems.Where(o => o.CourseId.Equals(Guid.Empty));
                }
                else
                {
                    courses = Check.DefaultCourseItems.Where(o => !o.CourseId.Equals(Guid.Empty));
                    noCourse = Check.DefaultCourseItems.Where(o => o.CourseId.Equals(Guid.Empty));
                }

                this.GenerateCourseItemDetail(itemDetail, courses, printItems, printFormat, true);

                itemDetail.AppendLine(_sequencer.NewLine);

                this.GenerateCourseItemDetail(itemDetail, noCourse, printItems, printFormat, false);
            }
            else
            {
                this.GenerateItemDetails(printItems, printFormat, itemDetail);
            }

            itemDetail.Append(_sequencer.StartDefaultColorTextLine);

            // One pass replaces each non-overlapping double newline with a single one. With
            // newline N, NN becomes N and NNN becomes NN.
            return itemDetail.ToString().Replace(string.Format("{0}{0}", _sequencer.NewLine), _sequencer.NewLine);
        }

        /// <summary>
        /// Prints a separator and then the matching items for each course entry that has at least
        /// one of the given items. Items whose Id appears in no entry's OrderItemIds are not
        /// printed in this mode.
        /// </summary>
        private void GenerateCourseItemDetail(StringBuilder itemDetail, IEnumerable<DAL.DTO.CourseItem> course,
            List<OrderedMenuItem> printItems, FormattedOrderItemLine.OutputFormat printFormat, bool hasCourse)
        {
            // The index counts every course in CourseOrder, including courses with no matching
            // items. The blank line before a header is skipped only when the first course in order
            // has items.
            foreach (var item in course.OrderBy(o => o.CourseOrder).Select((orderItem, index) => new { orderItem, index }))
            {
                var orderItemsForCourse = printItems.Where(o => item.orderItem.OrderItemIds.Contains(o.Id));
                if (orderItemsForCourse.Any())
                {
                    if (item.index > 0)
                    {
                        itemDetail.AppendLine(_sequencer.NewLine);
                    }

                    // The course separator uses a fixed width of 33 and '=' regardless of page
                    // width. hasCourse tells the sequencer whether it is a real course or the
                    // uncoursed group.
                    itemDetail.Append(_sequencer.CourseSeparator(33, '=', item.orderItem.CourseName, hasCourse));
                    itemDetail.Append(this._sequencer.NewLine);
                    GenerateItemDetails(orderItemsForCourse, printFormat, itemDetail);
                }
            }
        }

        /// <summary>
        /// Appends each item's formatted lines, then its memos in Standard format. After each item
        /// it makes sure the builder ends with a newline.
        /// </summary>
        private void GenerateItemDetails(IEnumerable<OrderedMenuItem> printItems,
            FormattedOrderItemLine.OutputFormat printFormat, StringBuilder itemDetail)
        {
            var lastSeat = string.Empty;
            // Starts as true and changes only when standard seat grouping is on, so in other modes
            // every item is treated as starting a seat group.
            bool newSeatGroup = true;

            foreach (var item in printItems.Select((orderItem, index) => new { orderItem, index }))
            {
                if (printFormat == FormattedOrderItemLine.OutputFormat.Standard && Check.PrintOptions.GroupBySeatNumber)
                {
                    // A new group starts when the seat is non-empty and differs from the previous
                    // item's seat. An empty seat never starts a group, but it still becomes
                    // lastSeat.
                    newSeatGroup = (item.orderItem.SeatNumber != string.Empty && (lastSeat != item.orderItem.SeatNumber));
                    lastSeat = item.orderItem.SeatNumber;
                    if ((item.index > 0) && (newSeatGroup))
                    {
                        // Adds a blank line between seat groups. It is never added before the
                        // first item.
                        itemDetail.AppendLine(_sequencer.FontSize(string.Empty, FontSize.Default));
                    }
                }

                var focs = ExplodeItemToFormattedLines(item.orderItem,
                    printFormat, newSeatGroup);

                // Notify lists skip lines that have no content, to keep the boxed list compact.
                if (printFormat == FormattedOrderItemLine.OutputFormat.NotifyList)
                {
                    // Remove any lines with no content we do not want white space
                    focs = focs.Where(l => !l.HasNoContent).ToList();
                }

                focs.ForEach(l => itemDetail.AppendLine(l.Output));

                // Checks the builder's end each time, so every item's block ends with a newline
                // before memos are added.
                if (!itemDetail.ToString().EndsWith(_sequencer.NewLine))
                {
                    itemDetail.Append(_sequencer.NewLine);
                }

                if (printFormat == FormattedOrderItemLine.OutputFormat.Standard
                    && item.orderItem.Memos != null && item.orderItem.Memos.Count > 0)
                {
                    itemDetail.AppendLine(_sequencer.FontSize(OrderItemMemos(item.orderItem), FontSize.Large));
                }

                if (!string.IsNullOrEmpty(Check.Memo))
                {
                    itemDetail.Append(_sequencer.BoxText(_sequencer.PageCharacterWidth, NOTE_CHAR,
                    Align.Left, new[] { "MEMO", _sequencer.NewLine, Check.Memo }));
                }

                if (!itemDetail.ToString().EndsWith(_sequencer.NewLine))
                {
                    itemDetail.Append(_sequencer.NewLine);
                }
            }
        }

        private string SeatingGroupHeader(string seat, string lastSeat)
        {
            if (string.IsNullOrEmpty(seat) || seat == lastSeat)
            {
                return string.Empty;
            }

            var hsb = new StringBuilder();

            hsb.Append(this._sequencer.StartDefaultColorTextLine);
            hsb.Append(this._sequencer.SetTextAlignment(Align.Center));
            hsb.AppendLine(this._sequencer.FontSize(this._sequencer.Embolden(string.Format("* SEAT {0} *", seat)), FontSize.Large));
            hsb.Append(this._sequencer.SetTextAlignment(Align.Left));
            hsb.Append(this._sequencer.StartDefaultColorTextLine);

            return hsb.ToString();
        }

        /// <summary>
        /// Without a seat the width is 4. Otherwise it is twice the longest ';'-separated seat plus
        /// one: "12;3" gives (2 + 1) * 2 = 6.
        /// </summary>
        private int AdjustSeatColumnWidth(string SeatNumber)
        {
            int seatWidth = SEAT_COLUMN_WIDTH;

            if (SeatNumber != string.Empty)
            {
                seatWidth = Convert.ToInt32((SeatNumber
                                .Split(';').Where(s => !string.IsNullOrEmpty(s))
                                .Select(seat => new
                                {
                                    Length = seat.Length
                                })
                                .OrderByDescending(s => s.Length)
                                .FirstOrDefault().Length + 1) * 2);
            }

            return seatWidth;
        }

        /// <summary>
        /// Builds one item's lines in print order: wrapped name and guest name, an order-type
        /// banner, serving options, components with their sub-options, and finally a seat list when
        /// seats print without grouping.
        /// </summary>
        private List<FormattedOrderItemLine> ExplodeItemToFormattedLines(OrderedMenuItem oi,
            FormattedOrderItemLine.OutputFormat printFormat, bool groupBySeat)
        {
            // With a 42-character page and no seat: 42 - 6 - 1 - 4 = 31. In Standard format the
            // name then has 31 - 3 = 28 characters left of the quantity column.
            int singleSpaceWidth = _sequencer.PageCharacterWidth - MENU_ITEM_INDENT - 1 - AdjustSeatColumnWidth(oi.SeatNumber);
            int notifyWidth = NotifyStationsTextWidth;
            int mainItemWidth = (printFormat == FormattedOrderItemLine.OutputFormat.Standard) ? singleSpaceWidth : notifyWidth;
            int mainNameSpaceWidth = (printFormat == FormattedOrderItemLine.OutputFormat.Standard)
                ? singleSpaceWidth - QUANTITY_COLUMN_WIDTH
                : notifyWidth;

            // Use the -1 here to account for some menu item names that may be 1 character too long in some cases
            List<string> itemName = Utility.SplitString(oi.Name, mainItemWidth - 1).ToList();
            if (!string.IsNullOrEmpty(oi.GuestName))
            {
                // The item's guest name wraps at the full item width and follows the name lines
                // with no extra marker.
                itemName.AddRange(Utility.SplitString(oi.GuestName, mainItemWidth));
            }

            var focs = new List<FormattedOrderItemLine>();
            for (int i = 0; i < itemName.Count; i++)
            {
                var name = itemName[i];
                var line = new FormattedOrderItemLine(_sequencer, printFormat, mainItemWidth, FontSize.Large,
                    AdjustSeatColumnWidth(oi.SeatNumber));
                if (i == 0)
                {
                    // The seat is shown on the first line only when both seat printing and
                    // grouping are on. Ungrouped seats are handled at the end of this method.
                    line.Seat = (Check.PrintOptions.PrintSeatNumbers && Check.PrintOptions.GroupBySeatNumber)
                        ? oi.SeatNumber : string.Empty;
                }
                line.GroupBySeat = groupBySeat;
                if (i == 0 && !HideQuantities)
                {
                    line.Quantity = Convert.ToInt32(oi.Quantity);
                }
                // Leading spaces are trimmed. Every name line is padded to the Standard width,
                // even in notify format.
                line.Content = (string.IsNullOrEmpty(name) ? "" : name.TrimStart(' ')).PadRight(singleSpaceWidth);
                focs.Add(line);
            }


            // Print out the OrderType of the item if it is different
            
            if (oi.OrderType.ToString() != Check.OrderType)
            {
                var orderTypeString = "";

                switch (oi.OrderType)
                {
                    case Renrotec.DAL.DTO.OrderType.Delivery:
                        orderTypeString = DELIVERY_ITEM;
                        break;

                    case Renrotec.DAL.DTO.OrderType.DineIn:
                        orderTypeString = DINEIN_ITEM;
                        break;

                    case Renrotec.DAL.DTO.OrderType.ToGo:
                        orderTypeString = TOGO_ITEM;
                        break;
                }

                var orderTypeLine = new FormattedOrderItemLine(_sequencer, printFormat, GetRedWidth(mainNameSpaceWidth), FontSize.Large, SEAT_COLUMN_WIDTH)
                {
                    Content = orderTypeString,
                    IsRed = true,
                    IsBold = true
                };

                // Any order type other than the three handled above leaves the string empty, so no
                // banner line is added.
                if (orderTypeString != "")
                {
                    focs.Add(orderTypeLine);
                }
            }

            // Next we need to loop through the serving options of the adjustable item at level 1
            foreach (var servingOption in oi.ServingOptions)
            {
                    // Create a new line
                var orderTypeLine = new FormattedOrderItemLine(_sequencer, printFormat, GetRedWidth(mainNameSpaceWidth), FontSize.Large, SEAT_COLUMN_WIDTH)
                    {
                        Content = string.Format("{0} {1}", servingOption.Name, servingOption.SeatNumber),
                        IsRed = true,
                        IsBold = !_printDocument.SupportsColor
                    };
                    focs.Add(orderTypeLine);
            }


            // Now we need to loop through children of the OrderedMenu item from level ONE.

            foreach (var oic in oi.Components.OrderBy(p => p.ComponentCategoryDisplayOrder)
                .ThenBy(p => p.KitchenDisplayOrder)
                .ThenBy(p => p.Placement))
            {
                // We want to print out at Level ONE for sides.
                // 
                // Child items have been placed into a flat list.  There is no reason to nest in child item.
                // You know what the child item type is by the type of the item itself.

                // First look at the item and fill in the appropriate mark prefix (+, x, NO, or none for regular items).

                string markPrefix = "   ";

                // Quantities above 1 come before the sign. Add with 2 gives "2+ ", Add with 1
                // gives "+ ", No always gives "NO ", and a plain component with quantity 1 gives "
                // ", which is padded to three spaces.
                switch (oic.Modifier)
                {
                    case Component.ComponentModifier.Add:
                        markPrefix = string.Format("{0}+ ", oic.Quantity > 1 ? oic.Quantity.ToString() : "");
                        break;
                    case Component.ComponentModifier.Extra:
                        markPrefix = string.Format("{0}x ", oic.Quantity > 1 ? oic.Quantity.ToString() : "");
                        break;
                    case Component.ComponentModifier.No:
                        markPrefix = "NO ";
                        break;
                    default:
                        markPrefix = string.Format("{0} ", oic.Quantity > 1 ? oic.Quantity.ToString() : "");
                        break;
                }

                // Prefix, placement tag and name form one string, for example "2+ (L)Bacon". It is
                // wrapped at the item width into one or more red lines.
                foreach (var name in Utility.SplitString(markPrefix.PadRight(MODIFIER_WIDTH, ' ')
                        + PlacementLocationPrint(oic.Placement) + oic.Name, singleSpaceWidth))
                {
                    var line = new FormattedOrderItemLine(_sequencer, printFormat, GetRedWidth(mainNameSpaceWidth), FontSize.Large, SEAT_COLUMN_WIDTH)
                    {
                        IsRed = true,
                        Content = name,
                    };
                    focs.Add(line);
                }

                if (oic.ServingOptions != null && oic.ServingOptions.Count > 0)
                {
                    // We need to print some sub-items
                    foreach (var subOi in oic.ServingOptions)
                    {
                        // Sub-options wrap six characters narrower than the item width, to leave
                        // room for the indent.
                        foreach (var name in Utility.SplitString(subOi.Name, singleSpaceWidth - COMPONENT_SERVING_OPTION_INDENT))
                        {
                            var line = new FormattedOrderItemLine(_sequencer, printFormat, GetRedWidth(mainNameSpaceWidth),
                                FontSize.Large, SEAT_COLUMN_WIDTH)
                            {
                                IsRed = true,
                                IsBold = !_printDocument.SupportsColor,
                                Content = name.PadLeft(COMPONENT_SERVING_OPTION_INDENT)
                            };
                            focs.Add(line);
                        }
                    }
                }
            }

            // Seats go on the first line when there is one seat. With several seats, a list such
            // as "S1,S2" follows as extra-large lines, wrapped when a list goes past 12
            // characters.
            if (Check.PrintOptions.PrintSeatNumbers && !Check.PrintOptions.GroupBySeatNumber)
            {
                string[] seatNumbers = oi.SeatNumber.Split(';').Where(s => !string.IsNullOrEmpty(s)).ToArray();
                int totalSeats = 0;
                string concatSeats = string.Empty;
                int currentLength = 0;

                if (seatNumbers.Count() == 1) //  Single Item only
                {
                    focs[0].Seat = seatNumbers[0];
                }
                else if (seatNumbers.Count() > 1) // Add seat numbers
                {
                    totalSeats = seatNumbers.Count();
                    var seatLine = new FormattedOrderItemLine(_sequencer, printFormat, mainItemWidth,
                        FontSize.ExtraLarge, SEAT_COLUMN_WIDTH);

                    for (int i = 0; i < totalSeats; i++)
                    {
                        // The length is checked before each seat is added. Seats 1 to 6 reach
                        // "S1,S2,S3,S4,S5," (15 characters) before seat 6, so GetSeatNumbers is
                        // called for seat 6.
                        if (currentLength > 12)
                        {
                            concatSeats = GetSeatNumbers(concatSeats, seatNumbers[i], mainItemWidth, singleSpaceWidth,
                                    printFormat, ref currentLength, ref focs);                            
                        }
                        else
                        {
                            concatSeats = concatSeats == string.Empty
                                ? string.Format("S{0},", seatNumbers[i])
                                : concatSeats + string.Format("S{0},", seatNumbers[i]);
                            currentLength = concatSeats.Length;                            
                        }
                    }

                    // handle the remaining seats
                    if (currentLength > 12)
                    {
                        concatSeats = GetSeatNumbers(concatSeats, string.Empty, mainItemWidth, singleSpaceWidth,
                                    printFormat, ref currentLength, ref focs);
                    }
                    
                    // Drops the trailing comma from the final list only: "S5,S6," becomes "S5,S6".
                    concatSeats = concatSeats.Substring(currentLength - 1, 1) == "," 
                        ? concatSeats.Substring(0, currentLength - 1) 
                        : concatSeats;
                    
                    seatLine = new FormattedOrderItemLine(_sequencer, printFormat, mainItemWidth,
                                FontSize.ExtraLarge, SEAT_COLUMN_WIDTH)
                                {
                                    Content = concatSeats.PadRight(singleSpaceWidth)
                                };
                    focs.Add(seatLine);
                }
            }

            
            return focs;
        }

        /// <summary>
        /// Moves the last seat of an over-long list into a carry string and prints the rest as its
        /// own line. It returns the carry plus the next seat and updates length through the ref
        /// argument. For "S1,S2,S3,S4,S5," with seat 6, it prints "S1,S2,S3,S4," and returns
        /// "S5,S6," with length 6.
        /// </summary>
        private string GetSeatNumbers(string seatNumbers, string seat, int mainItemWidth, int singleSpaceWidth,
            FormattedOrderItemLine.OutputFormat printFormat, ref int length, ref List<FormattedOrderItemLine> lines)
        {
            var seatLine = new FormattedOrderItemLine(_sequencer, printFormat, mainItemWidth,
                               FontSize.ExtraLarge, SEAT_COLUMN_WIDTH);
            string lastSeat = string.Empty;
            string extraSeat = string.Empty;

            while (length > 12)
            {
                // The trailing comma leaves an empty last element, so Length - 2 picks the last
                // real seat.
                lastSeat = seatNumbers.Split(',')[seatNumbers.Split(',').Length - 2];
                extraSeat = extraSeat == string.Empty
                                ? string.Format("{0},", lastSeat)
                                : extraSeat + string.Format("{0},", lastSeat);
                seatNumbers = seatNumbers.Substring(0, length - extraSeat.Length);
                length = seatNumbers.Length;
            }

            seatLine = new FormattedOrderItemLine(_sequencer, printFormat, mainItemWidth,
                                FontSize.ExtraLarge, SEAT_COLUMN_WIDTH)
                                {
                                    Content = seatNumbers.PadRight(singleSpaceWidth)
                                };
            lines.Add(seatLine);
            seatNumbers = extraSeat;
            if (seat != string.Empty)
            {
                seatNumbers = seatNumbers == string.Empty
                        ? string.Format("S{0},", seat)
                        : seatNumbers + string.Format("S{0},", seat);
            }
            length = seatNumbers.Length;

            return seatNumbers;
        }

        // This exists because for some reason the red components of menu items consume one more space to the right
        // than the actual allocation, shrinking that part of the string by 1 character.
        private int GetRedWidth(int width)
        {
            // With color, a width of 28 becomes 27. Without color it stays 28.
            return _printDocument.SupportsColor ? width - 1 : width;
        }

        /// <summary>
        /// Builds an underlined "MEMO:" line followed by one line per memo, all indented by
        /// MENU_ITEM_INDENT. With no memos it returns a single space.
        /// </summary>
        private string OrderItemMemos(OrderedMenuItem oi)
        {
            if (oi.Memos != null && oi.Memos.Count > 0)
            {
                // Place the marker for the memos line
                var memosList = new List<string>();
                memosList.Add(_sequencer.Underline("MEMO:"));
                memosList.AddRange(oi.Memos.ToArray());
                string memoString = string.Join(_sequencer.NewLine, memosList.ToArray());
                return _sequencer.IndentLeft(MENU_ITEM_INDENT, memoString);
            }
            else
            {
                return " ";
            }
        }

        /// <summary>
        /// Maps the placement to a short tag such as "(L)" or "(TR)". Any other value gets no tag,
        /// so the component name follows the prefix directly.
        /// </summary>
        private string PlacementLocationPrint(Component.PlacementLocationTag tag)
        {
            string returnValue = string.Empty;

            switch (tag)
            {
                case Component.PlacementLocationTag.Left:
                    returnValue = "(L)";
                    break;
                case Component.PlacementLocationTag.Right:
                    returnValue = "(R)";
                    break;
                case Component.PlacementLocationTag.TopLeft:
                    returnValue = "(TL)";
                    break;
                case Component.PlacementLocationTag.BottomLeft:
                    returnValue = "(BL)";
                    break;
                case Component.PlacementLocationTag.TopRight:
                    returnValue = "(TR)";
                    break;
                case Component.PlacementLocationTag.BottomRight:
                    returnValue = "(BR)";
                    break;
                default:
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// With a 42-character page, a 30-character left text and a 15-character right text, the
        /// overflow is 3. The left text is cut by 6 to 24 characters plus "...", and the line comes
        /// to 27 + 15 = 42 characters.
        /// </summary>
        private string LeftRightTextFullWidth(string left, string right, char fillCharacter = ' ')
        {
            // Adjust the size of the data if necessary
            int difference = left.Length + right.Length - _sequencer.PageCharacterWidth;

            if (difference > 0)
            {
                int trimLength = difference + 3; // increasing to accomodate for inconsistency in length for some data.
                if (left.Length >= trimLength)
                {
                    left = left.Substring(0, left.Length - trimLength) + "...";
                }
                else
                {
                    // When the left text is too short for the ellipsis trim, only the overflow is
                    // removed, or all of the left text if the overflow is larger.
                    left = left.Substring(0, left.Length - ((difference > left.Length) ? left.Length : difference));
                }
            }

            return left + right.PadLeft(_sequencer.PageCharacterWidth - left.Length, fillCharacter);
        }

        /// <summary>
        /// Passes SourceHTML to the document's raw send without further processing in this class.
        /// </summary>
        public override void Print()
        {
            _printDocument.SendRawString(SourceHTML);
        }

        /// <summary>
        /// Removes all formatting for the purpose of UI, or writes the object to disk as plaintext.
        /// </summary>
        public override string FormattedPlainText
        {
            get
            {
                // The sequencer strips its own command sequences from SourceHTML, leaving only the
                // readable ticket text.
                return _sequencer.RemoveFormatting(this.SourceHTML);
            }
        }
    }
}
