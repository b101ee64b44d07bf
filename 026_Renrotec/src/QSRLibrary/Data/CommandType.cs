/// <summary>
/// Refer to UniKds.h in PKds.
/// </summary>
namespace Renrotec.QSRLibrary.Data
{
    /// <summary>
    /// Indicate the command type for the QSR system.
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Indicate create a check.
        /// </summary>
        CreateCheck = 1,

        /// <summary>
        /// Indicate create a new item.
        /// </summary>
        NewItem = 2,

        /// <summary>
        /// Indicate create a new course.
        /// </summary>
        NewCourse = 3,

        /// <summary>
        /// Indicate close a check.
        /// </summary>
        CloseCheck = 4,

        /// <summary>
        /// Indicate close a course.
        /// </summary>
        CloseCourse = 5,

        /// <summary>
        /// Indicate open a table.
        /// </summary>
        TableOpened = 6,

        /// <summary>
        /// Indicate close a table.
        /// </summary>
        TableCheckPaid = 7,

        /// <summary>
        /// Indicate dirty a table.
        /// </summary>
        TableDirtied = 8,

        /// <summary>
        /// Indicate clear a table.
        /// </summary>
        TableCleared = 9,
        
        /// <summary>
        /// Indicate the name of a table.
        /// </summary>
        SetTableName = 10,   
    }
}
