/*
 * Formats delivery details, receipt notes and suggested gratuity lines as plain text with line
 * breaks. DeliveryInfo looks up the guest information and phone labels for the given language in
 * the shared CacheManager localizations. When no label is found it falls back to
 * ReceiptTextResource texts. It passes each delivery note through Note, so notes come out in the
 * same form there as elsewhere.
 */
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Renrotec.PrintEngine.HTMLReport.DataFormatter
{
    public class Text :IDataFormatter
    {

        public string DeliveryInfo(CyvoFen.Core.DTO.Data.DeliveryInformation di, Guid languageId = default(Guid))
        {
            var guestInfoLangLabel = CacheManagement.CacheManager.Instance.ReceiptLabelLocalizations.Where(r => r.AccountLanguageId == languageId && r.AppId == "GuestInformation").FirstOrDefault();
            // Interpolating a null entry gives an empty string, so this test keeps the localized
            // text only when a matching entry exists.
            string lblguestInfo = $"{guestInfoLangLabel}" != "" ? guestInfoLangLabel.Localization : "";

            var phonelabel = CacheManagement.CacheManager.Instance.ReceiptLabelLocalizations.Where(r => r.AccountLanguageId == languageId && r.AppId == "PHONE").FirstOrDefault();
            string lblPhone = $"{phonelabel}" != "" ? phonelabel.Localization : "";

            var strDeliveryInfo = new StringBuilder();
            // When there is no localized label, the resource text is used in upper case.
            strDeliveryInfo.AppendLine((lblguestInfo ?? "") != "" ? lblguestInfo : CyvoFen.Core.Localization.ReceiptTextResource.GuestInformation.ToUpper());
            strDeliveryInfo.AppendLine(di.Name);
            strDeliveryInfo.AppendLine(di.Address1);
            strDeliveryInfo.AppendLine(di.Address2);
            strDeliveryInfo.AppendLine("");
            // City and state are joined by a comma only when both are present, and a postal code
            // follows after two spaces: city X, state Y and code 1 give X, Y  1.
            if (!string.IsNullOrEmpty(di.City))
            {
                strDeliveryInfo.Append(di.City);
                if (!string.IsNullOrEmpty(di.State))
                    strDeliveryInfo.Append(", ");
            }
            if (!string.IsNullOrEmpty(di.State))
                strDeliveryInfo.Append(di.State);             

            if (!string.IsNullOrEmpty(di.PostalCode))
            {
                strDeliveryInfo.AppendFormat("  {0}", di.PostalCode);
            }
            if (di.PhoneNumbers.Keys.Count > 0) {
                // Ends the city line before the phone lines; with no phone numbers, the city line
                // stays open until a note's blank line or the end of the text.
                strDeliveryInfo.AppendLine("");
                foreach (var key in di.PhoneNumbers.Keys)
                {
                    // Blank numbers are skipped. Only the key equal to ReceiptTextResource.Phone
                    // is shown with the localized phone label; other keys print as they are.
                    if (!string.IsNullOrEmpty(di.PhoneNumbers[key]))
                        strDeliveryInfo.AppendLine($"{((lblPhone ?? "") != "" && key == ReceiptTextResource.Phone ? lblPhone : key)}: {di.PhoneNumbers[key]}");
                }
            }

            if (di.Notes.Count > 0) {
                foreach (var note in di.Notes)
                {
                    strDeliveryInfo.AppendLine("");
                    // Note already ends its text with a line break, so each note gets an empty
                    // line after it as well as the blank line before it.
                    strDeliveryInfo.AppendLine(Note(new ReceiptNote { Note = note }, string.Empty));
                }
            }

            return strDeliveryInfo.ToString();
        }

        public string Note(CyvoFen.Core.DTO.Data.ReceiptNote note, string defaultNoteCSS)
        {            
            StringBuilder strNote = new StringBuilder();
            strNote.AppendLine(note.Note);
            return strNote.ToString();
        }


        public string SuggestedGratuity(decimal calculateAgainstAmount, List<decimal> suggestedPercentages, string suggestedGratuityText)
        {
            StringBuilder gratuitySuggestions = new StringBuilder();
            // If no check total or suggested gratutity percents were provided, bail from this output without planning any output
            if (calculateAgainstAmount == 0 || suggestedPercentages == null || suggestedPercentages.Count < 1) return string.Empty;
            string formatString = "{0}% = {1:c}";
            gratuitySuggestions.AppendLine(suggestedGratuityText);
            foreach (var percentage in suggestedPercentages)
            {    
                // Only the displayed percent is rounded, using banker's rounding, while the amount
                // uses the exact percent rounded to cents and formatted as currency for the
                // current culture: 12.5 on 100 gives ' 12% = ' and 12.50.
                gratuitySuggestions.AppendLine(string.Format(formatString, Math.Round(percentage).ToString().PadLeft(3, ' '), Math.Round(((percentage / 100) * calculateAgainstAmount), 2)));
            }
            return gratuitySuggestions.ToString();
        }

    }
}
