/*
 * Contract for a printable report built from a PrintRequest. It adds site and address details, a
 * logo path, header and footer messages, an Initialize step, a RenderHTML step and a read-only
 * SourceHTML.
 */
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.DTO.Reporting;

namespace Renrotec.PrintEngine.HTMLReport
{
    public interface IReport : IPrintable
    {
          void RenderHTML();

        string SourceHTML { get; }

        string HeaderMessage { get; set; } 

        string FooterMessage { get; set; }        

        string SiteName {get;set;}

         string Address1 { get; set; }

         string Address2 { get; set; }

         string City { get; set; }

         string State { get; set; }

         string LogoPath { get; set; }

         string Zip { get; set; }

         string PhoneNumber { get; set; }

         PrintRequest ReportData { get; set; }          
         void Initialize();
    }
}
