using System;
using Renrotec.Common.Exceptions;
using CyvoFen.Core;

namespace Renrotec.DAL.Mapper.Configuration
{
    /// <summary>
    /// Reads programs by Guid id or by integer code.
    /// </summary>
    public interface IProgramDal
    {
        /// <summary>
        /// Method to Get Program by Id
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>Program</returns>
        /// <exception cref="Renrotec.DAL.Mapper.Exceptions.FailedDataBaseTransactionException">An error has occurred while connecting to the database.</exception>
        Program SelectRecordById(Guid id);

        /// <summary>
        /// Method to Get Program by Program Code
        /// </summary>
        /// <param name="code">program code</param>
        /// <param name="activeOnly"> true to Get Active Program </param>
        /// <returns>Program</returns>
        /// <exception cref="Renrotec.DAL.Mapper.Exceptions.FailedDataBaseTransactionException">An error has occurred while connecting to the database.</exception>
        Program SelectRecordByCode(int code, bool activeOnly = true);
    }
}
