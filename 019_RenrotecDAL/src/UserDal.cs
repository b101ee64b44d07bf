#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;

#endregion Namespaces

namespace Renrotec.DAL
{
    public class UserDal : GenericDal<User>
    {
        #region Public Access Methods

        /// <summary>
        /// Gives the base class the key selector for User records.
        /// </summary>
        protected override Func<User, Guid> PrimaryKeyField
        {
            get { return user => user.UserId; }
        }

        /// <summary>
        ///     Selects all <see cref="User"/> records
        /// </summary>
        /// <returns>Returns a <see cref="List{T}"/> of all <see cref="User"/> records</returns>
        public override List<User> SelectRecordAll()
        {
            return DataContext.Users.Select(user => user).ToList();
        }

        /// <summary>
        ///     Selects an <see cref="User"/> by a unique id.
        /// </summary>
        /// <param name="id">Unique ID for the <see cref="User"/> to retrieve</param>
        /// <returns>Returns an instance of the <see cref="User"/> object</returns>
        public override User SelectRecordById(Guid id)
        {
            return DataContext.Users.FirstOrDefault(user => user.UserId == id);
        }

        /// <summary>
        /// Insert a <see cref="User"/> record
        /// </summary>
        /// <param name="entity">Instance object of the <see cref="User"/> to insert</param>
        /// <param name="currentUser">Id of the current user</param>
        /// <returns>Returns the newly created <see cref="User"/> Id</returns>
        public override Guid InsertRecord(User entity, Guid currentUser)
        {
            DataContext.Users.Add(entity);
            // Runs after Add and before SaveChanges, so any field the hook sets on the tracked
            // entity is written in the same insert; calling it after SaveChanges would leave those
            // changes unsaved.
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);
            // Read after SaveChanges so the id reflects the saved row.
            return entity.UserId;
        }

        public User GetUserByUserName(string userName)
        {
            // The include paths load roles, role permissions and the permission entities in one
            // query, so the returned user's permissions can be read without further lazy loads;
            // returns null when no user name matches.
            return DataContext.Users.Include("UserRoles")
                .Include("UserRoles.Role")
                .Include("UserRoles.Role.RolePermissions")
                .Include("UserRoles.Role.RolePermissions.Permission")
                .Where(user => user.UserName.Contains(userName)).AsEnumerable()
                .FirstOrDefault(user => user.UserName == userName);
        }

        public User GetUserByKeyCode(string keyCode)
        {
            // Returns null when no key code matches; with duplicate key codes the first match
            // wins.
            return DataContext.Users.FirstOrDefault(user => user.KeyCode == keyCode);
        }

        #endregion Public Access Methods
    }
}
