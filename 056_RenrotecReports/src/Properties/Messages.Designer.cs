namespace Renrotec.Reports.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Messages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Messages() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Renrotec.Reports.Properties.Messages", typeof(Messages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   XSLT turning an XML list of records (ArrayOfX) into CSV.
        /// </summary>
        internal static string ArrayOfItem {
            get {
                return ResourceManager.GetString("ArrayOfItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The command-line usage text.
        /// </summary>
        internal static string CommandLineHelpText {
            get {
                return ResourceManager.GetString("CommandLineHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   XSLT turning the DSR by day part into CSV.
        /// </summary>
        internal static string DSRByDayPart {
            get {
                return ResourceManager.GetString("DSRByDayPart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   XSLT turning a report holding one list of records into CSV.
        /// </summary>
        internal static string ListOfItem {
            get {
                return ResourceManager.GetString("ListOfItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No time card data was found for this pay period end date.
        /// </summary>
        internal static string No_timecard_data_was_found_for_this_pay_period_end_date {
            get {
                return ResourceManager.GetString("No_timecard_data_was_found_for_this_pay_period_end_date", resourceCulture);
            }
        }
    }
}
