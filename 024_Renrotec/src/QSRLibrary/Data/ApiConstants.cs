namespace Renrotec.QSRLibrary.Data
{
    /// <summary>
    /// Values are cast to int for the message BodyType, so member order matters; inserting a member
    /// shifts every later number.
    /// </summary>
    public enum CommandType
    {
        Unknown,
        CreateCheck,
        NewItem,
        NewCourse,
        CloseCheck,
        CloseCourse,
        TableOpened,
        TableCheckPaid,
        TableDirtied,
        TableCleared,
        SetTableName
    }

    public class ApiConstants
    {
        /// <summary>
        /// Success flag
        /// </summary>
        public const int QSRPOSI_STATUS_SUCCESS        = 0;

        /// <summary>
        /// Network error - could not talk to KDS server
        /// </summary>
        public const int QSRPOSI_STATUS_NETWORKFAILURE = 1;

        /// <summary>
        /// One of the input params was bogus - like a null pointer, empty string "" or invalid index.
        /// </summary>
        public const int QSRPOSI_STATUS_INVALIDARGS    = 2;

        /// <summary>
        /// The QSR Kitchen server did not respond within the configured time limit.
        /// </summary>
        public const int QSRPOSI_STATUS_TIMEOUT        = 3;

        /// <summary>
        /// Something that has not been implemented on the kitchen side.
        /// </summary>
        public const int QSRPOSI_STATUS_NOTIMPLEMENTED = 255;

        /// <summary>
        /// port, default KDS listen port of 32768
        /// </summary>
        public const int QSRPOSI_DEFAULT_KDS_PORT = 32768;

        /// <summary>
        /// default number of seconds before a timeout
        /// </summary>
        public const int QSRPOSI_DEFAULT_TIMEOUT = 5;

        /// <summary>
        /// Matches the three ModifierIds and three modifier description slots in Item.
        /// </summary>
        public const int MAX_MODIFIERS = 3;
        public const int COURSE_NAME_LENGTH = 20;

        /// <summary>
        /// The fixed string fields in Check and Item are sized one longer than these lengths, e.g.
        /// 30 becomes SizeConst 31.
        /// </summary>
        public const int SERVER_NAME_LENGTH = 30;
        public const int CUSTOMER_NAME_LENGTH = 30;
        public const int ITEM_DESCRIPTION_LENGTH = 20;
        public const int MODIFIER_DESCRIPTION_LENGTH = 20;
        public const int ITEM2_DESCRIPTION_LENGTH = 50;
        public const int MODIFIER2_DESCRIPTION_LENGTH = 50;

        /// <summary>
        /// 16 activity levels
        /// </summary>
        public const int MAX_ACTIVITY_LEVELS = 16;
        /// <summary>
        /// Sized limits for activity level names and host names, counted in characters.
        /// </summary>
        public const int ACTIVITY_LEVEL_NAME_LENGTH = 40;
        public const int HOST_NAME_LENGTH = 64;
    }
}
