/*
 * Copies every Workflows row, with no site or account filter, into a local table with the same
 * four columns.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// A lookup table copied whole. JobWorkflows refers to it.
    /// </summary>
    internal class WorkflowPopulator : TablePopulator
    {
        protected override string DestinationTableName => "Workflows";

        /// <summary>
        /// Name and Description are NOT NULL ntext, so a source row with a null in either would be
        /// rejected.
        /// </summary>
        protected override string CREATE_SQL => @"
CREATE TABLE [Workflows] (
  [WorkflowId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [WorkflowCode] int NULL
, CONSTRAINT [PK_Workflows] PRIMARY KEY ([WorkflowId])
)";

        protected override string SELECT_SQL => @"
SELECT
    WorkflowId,
    Name,
    Description,
    WorkflowCode
FROM Workflows";
    }
}
