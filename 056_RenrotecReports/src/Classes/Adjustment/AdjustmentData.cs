/*
 * Holds adjustment report rows for XML output as one serialized array, on ReportableBase closed
 * over this same type.
 */
using System;
using Xml=System.Xml;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using Renrotec.Reports.Classes;

namespace Renrotec.Reports.Classes.Adjustment
{
	[Serializable]
	public class AdjustmentData : ReportableBase<AdjustmentData>
	{
		[XmlArray]
		public List<AdjustmentRecord> AdjustmentRecords = new List<AdjustmentRecord>(); 
	}	
}
