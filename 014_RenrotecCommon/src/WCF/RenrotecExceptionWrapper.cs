using Renrotec.Common.Exceptions;
using System;
using System.Diagnostics;
using System.Reflection;
using System.ServiceModel;
using log4net;

namespace Renrotec.Common.WCF
{
    public class RenrotecExceptionWrapper
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Creates a FaultException of <typeparam name="T"/> that 
        /// wraps an Exception of type <typeparam name="T"/>.
        /// </summary>
        /// <typeparam name="T">Exception Type</typeparam>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static FaultException<T> Throw<T>(T ex)
        {
            var exception = ex as RenrotecBaseException;
            var frame = new StackFrame(1, true);
            var logMessage = string.Empty;
            try
            {
                string message = string.Empty;
                if (exception != null)
                    message = exception.Message;

                logMessage = string.Format("{0} {1} Line: {2}", message,  frame.GetFileName(), frame.GetFileLineNumber());
            }
            catch
            {
                
            }
            Log.Debug(logMessage);

            return new FaultException<T>(ex, exception != null ? exception.Message : string.Empty);
        }
    }
}
