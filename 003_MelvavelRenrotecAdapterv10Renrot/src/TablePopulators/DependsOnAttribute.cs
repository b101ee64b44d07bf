/*
 * Lets a table populator class name, with repeatable attributes, the populators it depends on; the
 * constructor throws ArgumentException for any type, null included, not assignable to
 * TablePopulator.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    using System;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DependsOnAttribute : Attribute
    {
        public Type TablePopulator { get; private set; }

        public DependsOnAttribute(Type tablePopulator)
        {
            if (!typeof(TablePopulator).IsAssignableFrom(tablePopulator))
            {
                throw new ArgumentException("Must be a table populator");
            }

            TablePopulator = tablePopulator;
        }
    }
}
