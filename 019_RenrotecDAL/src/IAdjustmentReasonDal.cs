/*
 * Extends IDataAccess for AdjustmentReason with one lookup by Guid.
 */
using Renrotec.DAL.DTO;
using Renrotec.DAL.Interface;
using System;

namespace Renrotec.DAL
{
    public interface IAdjustmentReasonDal: IDataAccess<AdjustmentReason>
    {
        DTO.AdjustmentReason GetAdjustmentReasonsById(Guid adjustmentReasonId);
    }
}
