using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using Metrics.Core;
using Newtonsoft.Json;

namespace Renrotec.WebServices.Data
{
    /// <summary>
    /// Response containing a status about the serivce health
    /// </summary>
    [DataContract(Namespace = "http://schemas.sellevia.com/2014/09/CyvoFen.OrderEntry")]
    public class ServiceHealthResponse
    {
        /// <summary>
        /// Is the service healthy
        /// </summary>
        [DataMember]
        public bool IsHealthy { get; set; }

        /// <summary>
        /// GitVersion assembly descriptive version
        /// </summary>
        [DataMember]
        public string CommitId { get; set; }

        /// <summary>
        /// GitVersion AssemblyInformationVersion
        /// </summary>
        [DataMember]
        public string VersionIdentifier { get; set; }

        /// <summary>
        /// Collection of health check results
        /// </summary>
        [DataMember]
        public List<HealthCheckResult> HealthCheckResults { get; set; }
    }

    /// <summary>
    /// Response containing a result about a health check
    /// This is a wrapper around Metrics HealthCheck to make
    /// it nicer to use in other applications.
    /// </summary>
    [DataContract(Namespace = "http://schemas.sellevia.com/2014/09/CyvoFen.OrderEntry")]
    public class HealthCheckResult
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public HealthCheckResult() { }

        /// <summary>
        /// Used to convert results back into a Metrics-compatible
        /// results so we can use it in internal APIs
        /// </summary>
        /// <param name="result"></param>
        internal HealthCheckResult(Metrics.Core.HealthCheck.Result result)
        {
            // Flattens the Metrics result into plain serializable fields; a null result or a null
            // Check would throw here.
            Name = result.Name;
            IsHealthy = result.Check.IsHealthy;
            Message = result.Check.Message;
        }

        /// <summary>
        /// The name of the health check test.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        
        /// <summary>
        /// Is the test healthy
        /// </summary>
        [DataMember]
        public bool IsHealthy { get; set; }

        /// <summary>
        /// Message from the test if there are issues.
        /// </summary>
        [DataMember]
        public string Message { get; set; }
    }
}
