/*
 * Contract for turning delivery details, receipt notes and suggested gratuity amounts into receipt
 * strings; Text implements it as plain text.
 */
using CyvoFen.Core.DTO.Data;
using System;
using System.Collections.Generic;

namespace Renrotec.PrintEngine.HTMLReport.DataFormatter
{
    public interface IDataFormatter
    {
        string DeliveryInfo(DeliveryInformation di, Guid languageId = default(Guid));

        string Note(ReceiptNote note, string defaultNoteCSS);

        string SuggestedGratuity(decimal calculateAgainstAmount, List<decimal> suggestedPercentages, string suggestedGratuityText);
    }
}
