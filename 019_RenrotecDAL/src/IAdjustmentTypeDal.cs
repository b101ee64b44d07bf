using Renrotec.DAL.Interface;
using System;

namespace Renrotec.DAL
{
    /// <summary>
    /// Data access for adjustment types, adding the lookup of the type behind a reason.
    /// </summary>
    public interface IAdjustmentTypeDal : IDataAccess<AdjustmentType>
    {
        AdjustmentType GetAdjustmentTypeByReasonId(Guid adjustmentReasonId);
    }
}
