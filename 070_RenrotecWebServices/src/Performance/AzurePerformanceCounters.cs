/*
 * Times a WCF operation call and reports it as a request. BeforeCall pairs the configured input
 * parameter names with the call's arguments by position, starts a Stopwatch and returns both as
 * the correlation state. WCF hands that object back to AfterCall, which stops the clock and sends
 * the report.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.ServiceModel.Dispatcher;

namespace Renrotec.WebServices.Performance
{
    /// <summary>
    /// Times one WCF operation and sends each call as a request telemetry item named
    /// "category.operation", with the call's input arguments as properties.
    /// </summary>
    public class AzurePerformanceCounters : IParameterInspector
    {
        private readonly string _categoryName;
        private readonly string _instanceName;
        private readonly string[] _inputParams;
        private readonly string[] _outputParams;

        public AzurePerformanceCounters(string categoryName, string instanceName, string[] inputParams, string[] outputParams)
        {
            _categoryName = categoryName;
            _instanceName = instanceName;
            _inputParams = inputParams;
            _outputParams = outputParams;
        }

        public object BeforeCall(string operationName, object[] inputs)
        {
            var properties = new Dictionary<string, string>();
            // The loop stops at the shorter of the two arrays, so extra names or extra arguments
            // are dropped: names ["id", "date"] with inputs [5] give {"id": "5"}. A null argument
            // is stored as a null value, and a repeated name keeps the later argument.
            for (int i = 0; i < _inputParams.Length && i < inputs.Length; i++)
                properties[_inputParams[i]] = inputs[i] == null ? null : inputs[i].ToString();

            // The clock starts only after the properties are built, so the ToString calls are not
            // part of the timing.
            return new CallState { Stopwatch = Stopwatch.StartNew(), Properties = properties };
        }

        public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
        {
            var state = (CallState)correlationState;
            state.Stopwatch.Stop();

            // The name comes from the constructor's category and instance, not from operationName:
            // category "Reporting" with instance "GetDsr" gives "Reporting.GetDsr". The call is
            // always reported as 200 OK and successful.
            PerformanceCounterFactory.TrackRequest(string.Format("{0}.{1}", _categoryName, _instanceName),
                state.Stopwatch.ElapsedMilliseconds, HttpStatusCode.OK, true, state.Properties);
        }

        private class CallState
        {
            public Stopwatch Stopwatch;
            public Dictionary<string, string> Properties;
        }
    }
}
