/*
 * A deploy adapter that needs no custom logic: it builds its data-access object by reflection.
 */
using System;
using MELVAVEL.DAL.Infrastructure.DataAccessors;
using MELVAVEL.DAL.Infrastructure.DataAccessors.Interfaces;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public class GenericJSONAdapter<TMelvavelDal, TMelvavelEntityObject, TOutputObject> 
        : BaseJSONAdapter<TMelvavelDal, TMelvavelEntityObject, TOutputObject>, IDeployAdapter<string> where TMelvavelEntityObject : class
    {
        public GenericJSONAdapter() 
        {
            // The type needs a parameterless constructor; if it doesn't implement IDeployAccess,
            // the cast leaves _entityDal null.
            _entityDal = (object)Activator.CreateInstance<TMelvavelDal>() as IDeployAccess<TMelvavelEntityObject>;
        }
    }
}
