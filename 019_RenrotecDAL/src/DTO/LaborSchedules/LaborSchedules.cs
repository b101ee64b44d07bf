/*
 * Holds a schedule snapshot: a timestamp and a list of shifts, each with a start, an end, an
 * employee and a job. The constructor creates an empty shift list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.LaborSchedules
{
	/// <summary>
	/// LaborSchedules Object
	/// </summary>
	[Serializable]
    [DataContract]
	public class LaborSchedules
    {
        [DataMember]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        public List<Shift> Shifts { get; set; }

        public LaborSchedules()
        {
            Shifts = new List<Shift>();
        }
    }

    /// <summary>
    /// `Shift` carries no contract attributes, and nothing here checks that `EndDateTime` falls
    /// after `StartDateTime`.
    /// </summary>
    public class Shift
    {
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }

        public Guid EmployeeId { get; set; }
        public Guid JobId { get; set; }
    }
}
