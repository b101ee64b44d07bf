/*
 * Generic AutoMapper resolver that flattens a join table: for each join row it reads one property,
 * named by a string, via reflection and collects those values as TChildSource. The constructor
 * fixes the row selector and property name, and ResolveCore applies them. A row whose property is
 * missing or of another type is logged and skipped. The resolver returns an empty collection when
 * the name is empty or the table has no rows.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AutoMapper;
using MELVAVEL.DAL.Models;
using log4net;
using System.Collections.ObjectModel;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache;
using MELVAVEL.DAL.Infrastructure.DataAccessors;
using MELVAVEL.DAL.ViewModels;


namespace Melvavel.RenrotecAdapter_v_1_0.ObjectRelationalMapper.Resolvers
{
    public class CollapseJoinTableResolver<TParentSouce, TDestination, TChildSource>
        : ValueResolver<TParentSouce, ICollection<TChildSource>> where TParentSouce : class
    {
        /// <summary>
        /// Returns the parent's join rows. It must not return null, because ResolveCore reads
        /// Count.
        /// </summary>
        private readonly Func<TParentSouce, ICollection<TDestination>> _propertyExpression;
        /// <summary>
        /// Property read from each row's runtime type. Its value must be castable to TChildSource.
        /// </summary>
        private readonly string _methodName = null;

        /// <summary>
        /// Takes a join table and returns a collapsed set. 
        /// </summary>
        /// <param name="propertyExpression"></param>
        /// <param name="methodName"></param>
        public CollapseJoinTableResolver(Func<TParentSouce, ICollection<TDestination>> propertyExpression,
            string methodName)
        {
            _propertyExpression = propertyExpression;
            _methodName = methodName;
        }

        /// <summary>
        /// Method called by resolver
        /// </summary>
        /// <param name="sourceList"></param>
        /// <returns></returns>
        protected override ICollection<TChildSource> ResolveCore(TParentSouce sourceList)
        {
            var joinTable = _propertyExpression(sourceList);
            ICollection<TChildSource> list = new Collection<TChildSource>();
            if (!string.IsNullOrEmpty(_methodName) && joinTable.Count > 0)
            {
                foreach (var item in joinTable)
                {
                    try
                    {
                        var innerType = item.GetType();
                        // A missing property or a failed cast throws here. Only this row is then
                        // dropped, and the rest are still collected.
                        TChildSource subItem = (TChildSource)innerType.GetProperty(_methodName).GetValue(item, null);
                        list.Add(subItem);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex);
                        Log.Error("Unable to get item.");
                    }
                }
            }

            return list;
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
