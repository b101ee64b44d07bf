/*
 * Defines the PrepCategories table and fills it with one account's prep categories, each of which
 * is tied to a course.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(CoursePopulator))]
    internal class PrepCategoryPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "PrepCategories"; }
        }

        /// <summary>
        /// CourseId is required and has a foreign key to Courses, so Courses must exist first and
        /// every row needs a matching course. CoursePopulator is named as a dependency.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [PrepCategories] (
  [PrepCategoryId] uniqueidentifier NOT NULL
, [Name] nvarchar(100) NOT NULL
, [Description] nvarchar(200) NULL
, [ExternalCode] int NOT NULL
, [CourseId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_Categories] PRIMARY KEY ([PrepCategoryId])
, CONSTRAINT [FK_PrepCategories_Courses] FOREIGN KEY ([CourseId]) REFERENCES [Courses]([CourseId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    PrepCategoryId,
    Name,
    Description,
    ExternalCode,
    CourseId
FROM PrepCategories
WHERE AccountId = @accountId";
            }
        }
    }
}
