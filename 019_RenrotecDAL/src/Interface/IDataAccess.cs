using System;
using System.Collections.Generic;

namespace Renrotec.DAL.Interface
{
    /// <summary>
    /// Interface to define a CRUD access for a entity to Physical Data layer
    /// </summary>
    /// <typeparam name="EntityObject">Type of Entity</typeparam> 
    public interface IDataAccess<EntityObject>
    {
        #region Methods
         /// <summary>
        /// Method to Select All Entity Object
        /// </summary>
        /// <returns>Type</returns>
        List<EntityObject> SelectRecordAll();

        /// <summary>
        /// Method to Select Entity Object by id
        /// </summary>
        /// <param name="id">ID of Type</param>
        EntityObject SelectRecordById(Guid id);

        /// <summary>
        /// Method to Insert Entity Object
        /// </summary>
        /// <param name="entity">Type of Class</param>
        Guid InsertRecord(EntityObject entity, Guid currentUser);

        /// <summary>
        /// Method to Update Entity Object
        /// </summary>
        /// <param name="entity">Type of Class</param>
        void UpdateRecord(EntityObject entity, Guid currentUser);
        
        /// <summary>
        /// Method to Delete Entity Object
        /// </summary>
        /// <param name="entity">Type of Class</param>
        void DeleteRecord(EntityObject entity, Guid currentUser);
        #endregion
    }
}
