/*
 * Builds HTML fragments for receipt sections (guest delivery details, notes and a
 * suggested-gratuity table) and turns receipt HTML back into plain, column-aligned text. Labels
 * come from the cache's receipt label localizations, falling back to upper-cased resource strings.
 * For the text conversion, the HTML is parsed with HtmlAgilityPack and walked recursively.
 * ConvertTo handles one node and ConvertContentTo passes each child back to it, and both write
 * into a single TextWriter. Block elements become line breaks and table cells become four-space
 * indents. Long cell text is wrapped at 20 characters, numeric text is right-aligned in 9 columns,
 * and price cells are padded out to column 31.
 */
using HtmlAgilityPack;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;

using Renrotec.DAL.Localization;
using Renrotec.CacheManagement;

namespace Renrotec.PrintEngine.HTMLReport.DataFormatter
{
    public class HTML : IDataFormatter
    {
        /// <summary>
        /// Column that a price cell is padded out to, measured from the start of the current output
        /// line and including the cell indent.
        /// </summary>
        private const int SPACES_TO_PRICE = 31;
        /// <summary>
        /// Table-cell text longer than this is split into lines of at most this many characters.
        /// </summary>
        private const int MAX_ITEM_NAME_LENGTH = 20;
        /// <summary>
        /// Width in characters of a full rule; used for hr elements and for the rule drawn above
        /// Subtotal.
        /// </summary>
        private const int LINE_LENGTH = 40;

        #region DeliveryInformation
        /// <summary>
        /// Writes a heading, the name and both address lines, then a "City, State  PostalCode"
        /// line, then the non-empty phone numbers and the notes, each in its own div. A default
        /// languageId is Guid.Empty, so it only matches localizations stored under an empty
        /// language id.
        /// </summary>
        public string DeliveryInfo(DeliveryInformation di, Guid languageId = new Guid())
        {
            // Heading text is the "GuestInformation" localization for the language when one
            // exists; at 195 an empty value falls back to the upper-cased resource text. The query
            // runs twice: once to test for a match and once to read it.
            string checkTemplateLocalized = CacheManager.Instance.ReceiptLabelLocalizations.Where(r => r.AccountLanguageId == languageId && r.AppId == "GuestInformation").FirstOrDefault() + "" != "" ? CacheManager.Instance.ReceiptLabelLocalizations.Where(r => r.AccountLanguageId == languageId && r.AppId == "GuestInformation").FirstOrDefault().Localization : "";
            // Label used in place of a phone key, but only when that key equals the Phone resource
            // text and a localization was found.
            string localizedCountry = CacheManager.Instance.ReceiptLabelLocalizations.Where(r => r.AccountLanguageId == languageId && r.AppId == "PHONE").FirstOrDefault() + "" != "" ? CacheManager.Instance.ReceiptLabelLocalizations.Where(r => r.AccountLanguageId == languageId && r.AppId == "PHONE").FirstOrDefault().Localization : "";
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<div>");
            sb.AppendLine(string.Format("<p style='margin:10px 0px 4px 0px;' class='noteheader'><u>{0}</u></p>", (checkTemplateLocalized ?? "") != "" ? checkTemplateLocalized : ReceiptTextResource.GuestInformation.ToUpper()));           
            
            sb.AppendLine(string.Format("<br/>{0}", di.Name));
            sb.AppendLine(string.Format("<br/>{0}", di.Address1));
            sb.AppendLine(string.Format("<br/>{0}", di.Address2));
            sb.AppendLine("<br/>");

            // The comma is written only when both city and state are present, so a lone city or a
            // lone state gets no stray separator.
            if (!String.IsNullOrEmpty(di.City)) { sb.Append(di.City); if (!string.IsNullOrEmpty(di.State)) sb.Append(", "); }
            if (!String.IsNullOrEmpty(di.State)) sb.Append(di.State);
            // The two non-breaking spaces become plain spaces when this HTML is converted to text.
            if (!String.IsNullOrEmpty(di.PostalCode)) sb.AppendFormat("&nbsp;&nbsp;{0}", di.PostalCode);

            // The phone block is written only when there are keys, and each entry with an empty
            // number is skipped individually.
            if (di.PhoneNumbers.Keys.Count > 0)
            {
                sb.AppendLine("<div style='margin-top:4px;'>");

                foreach (string key in di.PhoneNumbers.Keys)
                {
                    if (!string.IsNullOrEmpty(di.PhoneNumbers[key]))
                    {
                        sb.AppendLine(string.Format("<br/>{0}: {1}", (localizedCountry ?? "") != "" && key == ReceiptTextResource.Phone ? localizedCountry : key, di.PhoneNumbers[key]));
                    }
                }

                sb.AppendLine("</div>");
            }

            // Each note gets its own div, so the text conversion puts every note on its own line.
            if (di.Notes.Count > 0)
            {
                sb.AppendLine("<div style='margin-top:4px;'>");
                foreach (string n in di.Notes)
                {
                    sb.AppendLine("<div>");
                    sb.AppendLine(n);
                    sb.AppendLine("</div>");
                }
                sb.AppendLine("</div>");
            }

            sb.AppendLine("</div>");
            return sb.ToString();
        }
        #endregion

        #region Note
        /// <summary>
        /// The upper-cased Memo heading is formatted in when the object is built. The doubled
        /// braces come out as "{0}", which leaves a slot for the note text that is filled at 246.
        /// </summary>
        protected string NOTE_MEMO_FORMAT = string.Format("<div><span class='noteheader'><u>{0}</u></span><br/>{{0}}</div>", ReceiptTextResource.Memo.ToUpper());
        protected const string NOTE_DEFAULT_FORMAT = "<div style='{0}'>{1}</div>";
        /// <summary>
        /// Memo notes get the underlined memo heading. Every other note type is wrapped in a div
        /// carrying the caller's inline CSS.
        /// </summary>
        public string Note(ReceiptNote note, string defaultNoteCSS = "")
        {
            string noteString = string.Empty;
            if (note.NoteType == ReceiptNoteType.Memo)
            {
                noteString = string.Format(NOTE_MEMO_FORMAT, note.Note);
            }
            else
            {
                noteString = string.Format(NOTE_DEFAULT_FORMAT, defaultNoteCSS, note.Note);
            }

            return noteString;
        }
        #endregion

        #region SuggestedGratuity
        #region SGGratuity

        /// <summary>
        /// Formats suggested gratuity based upon percentages and amount to calculate against
        /// </summary>
        /// <param name="calculateAgainstAmount">The amount to calculate against</param>
        /// <param name="suggestedPercentages">The list of suggested percentages against which the gratuity should be caculated</param>
        /// <returns>A formatted suggested gratutity, to be displayed next to a gratuity signature line on a credit card chit</returns>
        public string SuggestedGratuity(decimal calculateAgainstAmount, List<decimal> suggestedPercentages, string suggestedGratuityText)
        {
            // An empty string comes back when there is nothing to calculate, so callers can append
            // the result unconditionally.
            string gratuityCalculations = string.Empty;
            if (calculateAgainstAmount == 0 || suggestedPercentages == null || suggestedPercentages.Count < 1)
                return gratuityCalculations;

            // Columns share the width equally, rounded to whole percent. Three percentages give
            // 33.33, shown as 33%; four give 25%.
            int tableColumnWidthPercentage = Convert.ToInt32(((1.0 / suggestedPercentages.Count) * 100));
            string tableColumnTemplate = "<td style='width:{0}%;font-size:11px;text-align:center;'><span id='{1}'><strong>{2}%</strong> = {3:c}</span></td>";
            gratuityCalculations = "<div style='width:274px;border:1px solid black;padding-top:4px;' id='suggestedGratuityContainer'>";
            gratuityCalculations += "<table style='width:268px;'><tr>";
            // Numbers the element ids suggestedGratuity1, suggestedGratuity2 and so on, in list
            // order.
            int i = 1;
            foreach (decimal d in suggestedPercentages)
            {
                // The displayed percent is rounded to a whole number, but the amount uses the
                // unrounded percent rounded to cents. For 18% of 52.40: 0.18 × 52.40 = 9.432,
                // shown as 9.43 in the current culture's currency format.
                gratuityCalculations += string.Format(tableColumnTemplate, tableColumnWidthPercentage, "suggestedGratuity" + i, Math.Round(d), Math.Round(d / 100 * calculateAgainstAmount, 2));
                i++;
            }
            gratuityCalculations += "</tr></table>";
            gratuityCalculations += string.Format("<div style='padding-top:8px;text-align:center;font-size:14px;' id='suggestedGratuityText'>{0}</div>", suggestedGratuityText);
            gratuityCalculations += "<div style='font-size:4px'>&nbsp;</div>";
            gratuityCalculations += "</div>";
            return gratuityCalculations;
        }
        #endregion

        #endregion

        #region ConvertHTMLToFormattedString

        /// <summary>
        /// Escapes only the angle brackets, so the input shows as literal text inside HTML.
        /// Ampersands are left untouched.
        /// </summary>
        public static string CleanHTML(string input)
        {
            return input.Replace("<", "&lt;").Replace(">", "&gt;");
        }


        /// <summary>
        /// Non-breaking spaces are replaced before parsing so they reach the output as ordinary
        /// spaces.
        /// </summary>
        public string ConvertHTMLToFormattedString(string html)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html.Replace("&nbsp;", " "));

            StringWriter sw = new StringWriter();
            // A StringWriter is required here, because the price padding at 392 reads the text
            // written so far through ToString.
            ConvertTo(doc.DocumentNode, sw);
            sw.Flush();
            // Nested block elements produce runs of CRLFs. Two passes collapse up to four
            // consecutive CRLFs into one; five would become two.
            return sw.ToString().Replace("\r\n\r\n", "\r\n").Replace("\r\n\r\n", "\r\n");
        }

        /// <summary>
        /// Converts each child in document order into the same writer, so the output follows the
        /// source order.
        /// </summary>
        private void ConvertContentTo(HtmlNode node, TextWriter outText)
        {
            foreach (HtmlNode subnode in node.ChildNodes)
            {
                ConvertTo(subnode, outText);
            }
        }

        /// <summary>
        /// Elements write their own prefix (a line break, an indent or a rule) before their
        /// children are converted, so the prefix always comes before the content.
        /// </summary>
        private void ConvertTo(HtmlNode node, TextWriter outText)
        {
            string html;
            switch (node.NodeType)
            {
                case HtmlNodeType.Comment:
                    // don't output comments
                    break;

                case HtmlNodeType.Document:
                    // convert and output the content
                    ConvertContentTo(node, outText);
                    break;

                case HtmlNodeType.Text:
                    // script and style must not be output
                    string parentName = node.ParentNode.Name;
                    // Text inside script and style elements is dropped entirely.
                    if (parentName == "script" || parentName == "style")
                        break;

                    // get text
                    html = ((HtmlTextNode)node).Text;
                    // Only cell text over 20 characters is wrapped, and it is split from the
                    // node's InnerText. Continuation lines start on a new line with a four-space
                    // indent.
                    if (html.Length > MAX_ITEM_NAME_LENGTH && parentName == "td")
                    {
                        html.Trim();
                        IEnumerable<string> lineSplit = Utility.SplitString(node.InnerText, MAX_ITEM_NAME_LENGTH);//break a large string up into shorter lines
                        html = string.Join("\r\n" + Indent(1), lineSplit);

                    }

                    if (html == "Subtotal")
                    {
                        // The exact text "Subtotal" gets a rule above it: 40 − 4 = 36 dashes
                        // right-aligned to 40 columns, then "Subtotal" indented by four spaces.
                        html = string.Format("\r\n{0}\r\n{1}Subtotal", (new string('-', LINE_LENGTH - Indent(1).Length)).PadLeft(LINE_LENGTH, ' '), Indent(1));
                    }

                    decimal totals = -1;

                    // Text that parses as a number in the current culture, allowing signs,
                    // thousands separators and currency symbols, is left-padded to 9 characters so
                    // amounts line up. For example, "$5.00" gains four leading spaces. A parsed
                    // value of exactly -1 is not padded.
                    if (decimal.TryParse(html.Trim(), NumberStyles.Integer | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, CultureInfo.CurrentCulture.NumberFormat, out totals))
                    {
                        if (totals != -1)
                        {
                            html = html.PadLeft(9, ' ');
                        }
                    }

                    // Whitespace-only text is not written, and entities are decoded, so "&amp;"
                    // prints as "&".
                    if (!HtmlNode.IsOverlappedClosingElement(html) && html.Trim().Length > 0)
                    {
                        outText.Write(HtmlEntity.DeEntitize(html));
                    }
                    break;

                case HtmlNodeType.Element:
                    //item name indentation
                    if (node.Attributes.Any(a => a.Value.Contains("_indented")))
                    {
                        outText.Write(Indent(2));
                    }

                    switch (node.Name)
                    {
                        // These elements each start a new output line.
                        case "p":
                        case "div":
                        case "br":
                        case "tr":
                            // treat paragraphs as crlf
                            outText.Write("\r\n");
                            break;
                        case "td":
                            outText.Write(Indent(1));

                            //money formatting
                            if (node.Attributes.Any(a => a.Value.Contains("_itemPrice")))
                            {
                                string strOutText = outText.ToString();
                                string strLine = strOutText.Substring(strOutText.LastIndexOf('\n') + 1);
                                int remaingChars = SPACES_TO_PRICE - strLine.Length;
                                if (remaingChars > 0 && remaingChars < SPACES_TO_PRICE)
                                {
                                    outText.Write(new string(' ', remaingChars));
                                }
                            }
                            break;
                        // An hr element becomes a line of 40 dashes.
                        case "hr":
                            outText.Write(new string('-', LINE_LENGTH));
                            break;

                    }

                    if (node.HasChildNodes)
                    {
                        ConvertContentTo(node, outText);
                    }

                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Each indent level is four spaces, so Indent(2) gives eight.
        /// </summary>
        private string Indent(int count = 1)
        {
            return new string(' ', (count * 4));
        }
        #endregion
    }
}
