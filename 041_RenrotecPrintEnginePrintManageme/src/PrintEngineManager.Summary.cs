using System;

namespace Renrotec.PrintEngine.PrintManagement
{
   /// <summary>
   /// PrintEngine Manager
   /// Print Reports
   /// </summary>
   public partial class PrintEngineManager : IPrintEngineManager, IDisposable
   {
   }
}
