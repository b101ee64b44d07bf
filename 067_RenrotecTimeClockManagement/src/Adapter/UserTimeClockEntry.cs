/*
 * Maps one row of store time clock events onto an Entity Framework object. Store number, punch
 * type, employee number and event time together form the entity key, while employee name, job
 * number and job name are optional columns. CreateUserTimeClockEntry fills only the four key
 * values, so the optional ones stay null until set. Each setter places its field write between
 * ReportPropertyChanging and ReportPropertyChanged so EntityObject change tracking sees the old
 * and new value in order. Key setters skip this when the value is unchanged, but optional setters
 * report on every assignment.
 */
namespace Renrotec.TimeClockManagement.Adapter
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityType(NamespaceName="CyvoFenLiveModel", Name="UserTimeClockEntry")]
    [Serializable()]
    [DataContract(IsReference=true)]
    public class UserTimeClockEntry : EntityObject
    {
        /// <summary>
        /// Create a new UserTimeClockEntry object.
        /// </summary>
        /// <param name="storeNumber">Initial value of the StoreNumber property.</param>
        /// <param name="punchType">Initial value of the PunchType property.</param>
        /// <param name="employeeNumber">Initial value of the EmployeeNumber property.</param>
        /// <param name="eventTime">Initial value of the EventTime property.</param>
        public static UserTimeClockEntry CreateUserTimeClockEntry(global::System.Int32 storeNumber, global::System.Int32 punchType, global::System.Int32 employeeNumber, global::System.DateTime eventTime)
        {
            // Values go through the property setters, so on a new object only a value that differs
            // from the default (0 or DateTime.MinValue) raises change notifications; for example,
            // a storeNumber of 0 leaves StoreNumber untouched and reports nothing.
            UserTimeClockEntry userTimeClockEntry = new UserTimeClockEntry();
            userTimeClockEntry.StoreNumber = storeNumber;
            userTimeClockEntry.PunchType = punchType;
            userTimeClockEntry.EmployeeNumber = employeeNumber;
            userTimeClockEntry.EventTime = eventTime;
            return userTimeClockEntry;
        }
        #region Navigation Properties
        #endregion
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int StoreNumber
        {
            get
            {
                return _StoreNumber;
            }
            set
            {
                // Because of this inequality check, reassigning the current key value reports
                // nothing, and only a real change goes through the changing and changed pair.
                if (_StoreNumber != value)
                {
                    this.ReportPropertyChanging("StoreNumber");
                    // Keep ReportPropertyChanging before the write and ReportPropertyChanged after
                    // it, since the base class expects the changing call for a property before its
                    // changed call.
                    _StoreNumber = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("StoreNumber");
                }
            }
        }
        /// <summary>
        /// Backing field for the first key part; it starts at 0, which is also the value the
        /// factory treats as no change.
        /// </summary>
        private int _StoreNumber;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int PunchType
        {
            get
            {
                return _PunchType;
            }
            set
            {
                if (_PunchType != value)
                {
                    this.ReportPropertyChanging("PunchType");
                    _PunchType = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("PunchType");
                }
            }
        }
        private int _PunchType;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int EmployeeNumber
        {
            get
            {
                return _EmployeeNumber;
            }
            set
            {
                if (_EmployeeNumber != value)
                {
                    this.ReportPropertyChanging("EmployeeNumber");
                    _EmployeeNumber = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("EmployeeNumber");
                }
            }
        }
        private int _EmployeeNumber;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string EmployeeName
        {
            get
            {
                return _EmployeeName;
            }
            set
            {
                // Unlike the key setters, there is no equality check here, so assigning the same
                // name still reports a change to the tracker.
                this.ReportPropertyChanging("EmployeeName");
                // The true argument lets SetValidValue accept null, which matches IsNullable=true
                // on the attribute, so EmployeeName may stay null.
                _EmployeeName = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("EmployeeName");
            }
        }
        private string _EmployeeName;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<int> JobNumber
        {
            get
            {
                return _JobNumber;
            }
            set
            {
                this.ReportPropertyChanging("JobNumber");
                // JobNumber is Nullable<int>, so null means no job number is stored, and this
                // overload passes null through unchanged.
                _JobNumber = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("JobNumber");
            }
        }
        private Nullable<int> _JobNumber;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string JobName
        {
            get
            {
                return _JobName;
            }
            set
            {
                this.ReportPropertyChanging("JobName");
                // As with EmployeeName, the true flag allows null, so an entry can be saved
                // without a job name.
                _JobName = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("JobName");
            }
        }
        private string _JobName;
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.DateTime EventTime
        {
            get
            {
                return _EventTime;
            }
            set
            {
                // DateTime equality compares ticks only, so a value with the same ticks but a
                // different Kind counts as equal and the setter does nothing.
                if (_EventTime != value)
                {
                    this.ReportPropertyChanging("EventTime");
                    _EventTime = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("EventTime");
                }
            }
        }
        /// <summary>
        /// Starts at DateTime.MinValue, so the factory writes eventTime and reports the change only
        /// when it differs from that minimum.
        /// </summary>
        private global::System.DateTime _EventTime;
        #endregion
    }
}
