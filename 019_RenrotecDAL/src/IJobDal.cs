/*
 * Looks up a single job record by its Guid id.
 */
using System;
using System.Linq.Expressions;

namespace Renrotec.DAL
{
    public interface IJobDal
    {
        Job SelectRecordById(System.Guid id);
    }
}
