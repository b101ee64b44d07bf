/*
 * Classifies a printer by searching its model description for known substrings, then derives
 * inverted-text support, color support and column width from that class. Each public method
 * reclassifies on every call, and any unmatched description falls back to TM_88MV.
 */
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.PrintEngine.PrintManagement
{
   public static class PrinterModelExtensions
   {

      private enum PrinterModelType
      {
         TM_88MV,
         TM_L90,
         TM_U220B
      }

      public static bool SupportsInvertedText(this  Printer printer)
      {
         var type = printer.GetModel();
         return type != PrinterModelType.TM_U220B;

      }


      public static bool SupportsColor( this Printer printer)
      {

         var type = printer.GetModel();
         return type == PrinterModelType.TM_U220B;
      }

      public static int ColumnWidth(this  Printer printer)
      {
          var type = printer.GetModel();

          // A U220 model gives 33 columns; anything else gives 42.
          return type == PrinterModelType.TM_U220B ? 33 : 42;
         
      }



      private static PrinterModelType  GetModel(this Printer printerModel)
      {
         // Tested before the TM-L90 text, so a description holding both yields TM_U220B; the match
         // is case-sensitive.
         if (printerModel.PrinterModel.Description.Contains("U220"))
         {
            return PrinterModelType.TM_U220B;
         }

         if (printerModel.PrinterModel.Description.Contains("EPSON TM-L90 LabelE4"))
         {
            return PrinterModelType.TM_L90;
         }
         return PrinterModelType.TM_88MV;
      }
   }
}
