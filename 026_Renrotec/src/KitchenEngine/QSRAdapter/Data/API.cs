/*
 * Holds the integer constants the QSR adapter shares: result status codes, default connection
 * values, and limits on text lengths and item counts. The class has no members other than these
 * compile-time constants.
 */
using Renrotec.QSRLibrary.Data;

namespace Renrotec.KitchenEngine.QSRAdapter.Data
{
    public class API
    {
        /// <summary>
        /// The status codes run from 0 to 3, and not-implemented sits apart at 0xFF, so code
        /// checking results should not assume the values form one contiguous range.
        /// </summary>
        public const int QSRPOSI_STATUS_SUCCESS = 0;
        public const int QSRPOSI_STATUS_NETWORKFAILURE = 1;
        public const int QSRPOSI_STATUS_INVALIDARGS = 2;
        public const int QSRPOSI_STATUS_TIMEOUT = 3;
        public const int QSRPOSI_STATUS_NOTIMPLEMENTED = 0xFF;
        public const int QSRPOSI_DEFAULT_KDS_PORT = 0x8000;
        public const int QSRPOSI_DEFAULT_TIMEOUT = 5;
        public const int MAX_MODIFIERS = 3;
        public const int COURSE_NAME_LENGTH = 20;
        public const int SERVER_NAME_LENGTH = 30;
        public const int CUSTOMER_NAME_LENGTH = 30;
        public const int ITEM_DESCRIPTION_LENGTH = 20;
        public const int MODIFIER_DESCRIPTION_LENGTH = 20;
        public const int ITEM2_DESCRIPTION_LENGTH = 50;
        public const int MODIFIER2_DESCRIPTION_LENGTH = 50;
        public const int MAX_ACTIVITY_LEVELS = 16;
        public const int ACTIVITY_LEVEL_NAME_LENGTH = 40;
        public const int HOST_NAME_LENGTH = 64;
    }
}
