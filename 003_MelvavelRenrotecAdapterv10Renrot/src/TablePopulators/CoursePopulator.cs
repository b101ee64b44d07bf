/*
 * Supplies the SQL for the Courses table: a CREATE statement for the destination table and a
 * SELECT that reads the same four columns for one account.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class CoursePopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "Courses"; } }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [Courses] (
  [CourseId] uniqueidentifier NOT NULL
, [Name] nvarchar(100) NOT NULL
, [Description] nvarchar(200) NULL
, [SortOrder] int NOT NULL
, CONSTRAINT [PK_Courses] PRIMARY KEY ([CourseId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Filters by AccountId but does not select it, because the destination table has
                // no AccountId column; the result columns line up by name with CREATE_SQL.
                return @"
SELECT
    CourseId,
    Name,
    Description,
    SortOrder
FROM Courses
WHERE AccountId = @accountId";
            }
        }
    }
}
