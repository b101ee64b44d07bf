/*
 * Stores time-clock punches and answers the lookups a time clock needs: the latest, previous and
 * next punch for a user, break and shift punches, and range and per-user reports. Each Punch row
 * keeps its time, user, Deleted flag and adjustment flags as columns, and the full punch as
 * serialized XML. ConvertPunchDataToPunch deserializes that XML into the DTO and overwrites its
 * time with the column value. Most methods filter and order in SQL on the columns, then convert in
 * memory. Break and shift checks need the deserialized DTO, so those methods walk rows newest
 * first until one matches. Many methods skip rows flagged Deleted.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.Common.Utilities;
using DtoPunch = Renrotec.DAL.DTO.TimeClock.Punch;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class PunchDal : DataAccessBase<Punch>
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        public PunchDal()
            : base()
        {
        }

        /// <summary>
        ///     Returns all punch records
        /// </summary>
        /// <returns></returns>
        public override List<Punch> SelectRecordAll()
        {
            return DataContext.Punches.ToList();
        }

        /// <summary>
        ///     Returns a punch record based on a given id
        /// </summary>
        /// <param name="id"> Id of the punch record</param>
        /// <returns></returns>
        public override Punch SelectRecordById(Guid id)
        {
            return DataContext.Punches.Where(ds => ds.PunchId.Equals(id)).FirstOrDefault();
        }

        public List<Renrotec.DAL.DTO.TimeClock.Punch> SelectRecordByUserIdPunchDateTimeRange(Guid userId, DateTime startDatetime, DateTime endDateTime)
        {
            // The start is exclusive and the end inclusive. Deleted rows are not filtered, unlike
            // most other range queries here, and each loaded row is converted to the DTO.
            var punchData = DataContext.Punches.Where(ds => ds.UserId.Equals(userId) && ds.PunchDateTime > startDatetime && ds.PunchDateTime <= endDateTime);
            var returnList = new List<Renrotec.DAL.DTO.TimeClock.Punch>();

            foreach (var punch in punchData.ToList())
            {
                returnList.Add(ConvertPunchDataToPunch(punch));
            }

            return returnList;
        }

        public List<Punch> SelectRecordPunchDateTimeRange(DateTime startDatetime, DateTime endDateTime)
        {
            // Both bounds are inclusive and all users are covered. Deleted rows are included, and
            // the result holds entities, not DTOs.
            var punchData = DataContext.Punches.Where(ds => ds.PunchDateTime >= startDatetime && ds.PunchDateTime <= endDateTime);
            return punchData.ToList();
        }

        public override Guid InsertRecord(Punch entity, Guid currentUser)
        {
            // The entity is added before the pre-insert hook and saved before the post-insert
            // hook. The key is read after both, so a value set during the save or the hooks is
            // returned.
            DataContext.Punches.Add(entity);

            OnPreInsert(entity, currentUser);

            DataContext.SaveChanges();

            OnPostInsert(entity, currentUser);

            return entity.PunchId;
        }

        public override void UpdateRecord(Punch entity, Guid currentUser)
        {
            base.UpdateRecord(entity, currentUser);
        }

        public List<Guid> GetActiveUsers(DateTime startDate, DateTime endDate, bool filterDeletedPunches = false)
        {
            // With the flag set, users whose only punches in the inclusive range are deleted drop
            // out. Each user id appears once.
            if (filterDeletedPunches)
            {
                return DataContext.Punches
                    .Where(ds => ds.PunchDateTime >= startDate && ds.PunchDateTime <= endDate && ds.Deleted == false)
                    .Select(ds => ds.UserId)
                    .Distinct()
                    .ToList();
            }

            return DataContext.Punches
                .Where(ds => ds.PunchDateTime >= startDate && ds.PunchDateTime <= endDate)
                .Select(ds => ds.UserId)
                .Distinct()
                .ToList();
        }

        public List<DTO.TimeClock.User> GetActiveUsersWithName(DateTime startDate, DateTime endDate, bool filterDeletedPunches = false)
        {
            // The UserDal is disposed when the method returns, after SelectRecordAll has already
            // materialized its users.
            using (var userDal = new UserDal())
            {
                var allUsers = userDal.SelectRecordAll();
                List<Guid> punches;

                // Distinct runs in SQL, so punches holds each user id once. The filter below scans
                // this list once per user, dropping users without punches and users with punches
                // but no user record.
                if (filterDeletedPunches)
                {
                    punches = (DataContext.Punches
                        .Where(ds => ds.PunchDateTime >= startDate && ds.PunchDateTime <= endDate && ds.Deleted == false)
                        .Select(ds => ds.UserId))
                        .Distinct().ToList();
                }
                else
                {
                    punches = (DataContext.Punches
                        .Where(ds => ds.PunchDateTime >= startDate && ds.PunchDateTime <= endDate)
                        .Select(ds => ds.UserId))
                        .Distinct().ToList();
                }

                // filter user list using punch users
                return allUsers.Where(e => punches.Contains(e.UserId)).Select(e => new DTO.TimeClock.User { UserId = e.UserId, UserName = e.UserName }).ToList();
            }
        }

        public bool HasPunch(Guid userId)
        {
            // Returns true when the user has at least one non-deleted punch at any time.
            if (DataContext.Punches.OrderByDescending(o => o.PunchDateTime).FirstOrDefault(o => o.UserId == userId && o.Deleted == false) == null)
            {
                return false;
            }

            return true;
        }

        public DtoPunch GetCurrentPunch(Guid userId)
        {
            // Picks the newest non-deleted punch for the user, ordered by the column time.
            var punch = DataContext.Punches.OrderByDescending(o => o.PunchDateTime).FirstOrDefault(o => o.UserId == userId && o.Deleted == false);

            if (punch != null)
            {
                return ConvertPunchDataToPunch(punch);
            }

            // HasPunch runs the same query, so callers can check it first to avoid this exception.
            throw new NullReferenceException("punch not found.");
        }

        public DtoPunch GetPreviousPunch(Guid userId, DateTime punchDateTime, bool isOneWeekPayPeriod)
        {
            // -100 ms for db lookup
            var dbLookupTime = punchDateTime.AddMilliseconds(-100);

            // The window is strictly after the lookup time minus 7 or 14 days and strictly before
            // the lookup time, and DbFunctions.AddDays lets the database compute the lower bound.
            // For example, a punch at 12:00:00.000 searches before 11:59:59.900, so a stored row
            // at that same time is skipped. The result is null when nothing matches.
            return ConvertPunchDataToPunch(DataContext.Punches.OrderByDescending(o => o.PunchDateTime)
                .FirstOrDefault(o =>
                o.PunchDateTime < dbLookupTime &&
                o.PunchDateTime > DbFunctions.AddDays(dbLookupTime, isOneWeekPayPeriod ? -7 : -14) &&
                    o.UserId == userId && o.Deleted == false));
        }

        /// <summary>
        /// This method will return the first punch in the past days specified for this punch. The first punch in time from the current punch value will be returned.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="punchDateTime"></param>
        /// <param name="isOneWeekPayPeriod"></param>
        /// <returns></returns>
        public DtoPunch GetPreviousPunchFromNewPunch(Guid userId, DateTime punchDateTime, bool isOneWeekPayPeriod)
        {
            // Ticks are not exact so I need my boundary to be a bit larger.
            var dbLookupTime = punchDateTime.AddTicks(1);

            // The added tick makes the upper bound include a punch stored at exactly
            // punchDateTime, so that punch itself can be returned. The lower bound is
            // punchDateTime minus 7 or 14 days, exclusive.
            return ConvertPunchDataToPunch
                (DataContext.Punches.OrderByDescending(o => o.PunchDateTime).FirstOrDefault
                (o =>
                o.PunchDateTime < dbLookupTime &&
                o.PunchDateTime > DbFunctions.AddDays(punchDateTime, isOneWeekPayPeriod ? -7 : -14) &&
                    o.UserId == userId && o.Deleted == false));
        }

        public DtoPunch GetPreviousBreakPunch(Guid userId, DateTime punchTime, bool isOneWeekPayPeriod)
        {
            DtoPunch returnBreakPunch = null;

            // The break type lives in the serialized XML, not in a column, so the database can
            // only narrow by user, Deleted flag and window, strictly before punchTime. Rows are
            // then deserialized newest first.
            var possibleBreakPunches =
                DataContext.Punches.OrderByDescending(o => o.PunchDateTime)
                .Where(o =>
                    o.UserId == userId
                    && o.Deleted == false
                    && o.PunchDateTime < punchTime
                    && o.PunchDateTime > DbFunctions.AddDays(punchTime, isOneWeekPayPeriod ? -7 : -14));

            // Stops at the first punch whose BreakType is not None. The result is null when the
            // window holds only shift punches or no punches.
            foreach (var possibleBreakPunch in possibleBreakPunches)
            {
                var previousBreakPunch = ConvertPunchDataToPunch(possibleBreakPunch);

                // Skip shift punches.
                if (previousBreakPunch.BreakType == DTO.TimeClock.BreakType.None)
                {
                    continue;
                }

                // We found a break punch.
                returnBreakPunch = previousBreakPunch;
                break;
            }

            return returnBreakPunch;
        }

        public DtoPunch GetPreviousShiftPunch(Guid userId, DateTime punchTime, bool isOneWeekPayPeriod)
        {
            DtoPunch returnShiftPunch = null;

            // Uses the same window and ordering as GetPreviousBreakPunch with the opposite test:
            // the newest punch whose BreakType is None wins.
            var possibleShiftPunches =
                DataContext.Punches.OrderByDescending(o => o.PunchDateTime)
                .Where(o =>
                    o.UserId == userId
                    && o.Deleted == false
                    && o.PunchDateTime < punchTime
                    && o.PunchDateTime > DbFunctions.AddDays(punchTime, isOneWeekPayPeriod ? -7 : -14));

            foreach (var possibleBreakPunch in possibleShiftPunches)
            {
                var previousBreakPunch = ConvertPunchDataToPunch(possibleBreakPunch);

                // Skip break punches.
                if (previousBreakPunch.BreakType != DTO.TimeClock.BreakType.None)
                {
                    continue;
                }

                // We found a shift punch.
                returnShiftPunch = previousBreakPunch;
                break;
            }

            return returnShiftPunch;
        }

        public DtoPunch GetLastNonBreakPunch(Guid userId)
        {
            DtoPunch returnPunch = null;

            // There is no time window, so this may read back through the user's whole punch
            // history.
            var lastPunches =
                DataContext.Punches.OrderByDescending(o => o.PunchDateTime)
                .Where(o => o.UserId == userId && o.Deleted == false);

            foreach (var possibleNonBreakPunch in lastPunches)
            {
                var lastPunch = ConvertPunchDataToPunch(possibleNonBreakPunch);

                // BreakId is used here, rather than BreakType as in the shift and break lookups,
                // to tell break punches apart.
                if (lastPunch.BreakId == 0)
                {
                    returnPunch = lastPunch;
                    break;
                }
            }

            if (returnPunch != null)
            {
                return returnPunch;
            }
            // This is reached when no non-deleted punch of the user has BreakId 0.
            throw new NullReferenceException("punch not found.");
        }

        public bool DoesPunchWithSameTimeExist(Guid userId, Guid punchId, DateTime punchTime)
        {
            // Times must match exactly. Excluding punchId lets an edited punch be checked without
            // matching its own row, and only non-deleted duplicates count.
            var punch = DataContext.Punches.OrderByDescending(o => o.PunchDateTime)
                .FirstOrDefault(o => o.PunchDateTime == punchTime
                    && o.UserId == userId
                    && o.Deleted == false
                    && o.PunchId != punchId);

            return punch != null;
        }

        public DtoPunch GetNextPunch(Guid userId, DateTime punchTime)
        {
            // Returns the earliest non-deleted punch strictly after punchTime, or null through the
            // converter.
            return ConvertPunchDataToPunch(DataContext.Punches.OrderBy(o => o.PunchDateTime)
                .FirstOrDefault(o => o.PunchDateTime > punchTime && o.UserId == userId &&
                                     o.Deleted == false));
        }

        public List<DtoPunch> GetNextPunches(Guid userId, DateTime punchTime)
        {
            // ConvertPunchDataToPunch is passed as a method group, which cannot become an
            // expression tree, so Enumerable.Select is used. Filtering and ordering run in SQL,
            // and conversion runs in memory on the returned rows.
            return DataContext.Punches.Where(o => o.Deleted == false && o.PunchDateTime > punchTime &&
                o.UserId == userId)
                .OrderBy(o => o.PunchDateTime)
                .Select(ConvertPunchDataToPunch).ToList();
        }

        public List<DtoPunch> GetPreviousPunchesInShift(Guid userId, DateTime punchTime)
        {
            // This always uses the two-week window. A shift punch must exist within 14 days before
            // punchTime, because its time bounds the query below.
            var previousShiftPunch = GetPreviousShiftPunch(userId, punchTime, false);

            // Both bounds are inclusive, so the result starts with that shift punch, can include a
            // punch at exactly punchTime, and is sorted oldest first.
            return DataContext.Punches.OrderBy(p => p.PunchDateTime).Where(
                o => o.Deleted == false &&
                     o.PunchDateTime >= previousShiftPunch.PunchDateTime &&
                     o.PunchDateTime <= punchTime &&
                     o.UserId == userId).Select(ConvertPunchDataToPunch).ToList();
        }

        public List<DtoPunch> GetPunchesBetweenTimePeriod(Guid userId, DateTime startTime, DateTime endTime)
        {
            // The bounds are inclusive and there is no ordering, so rows come in whatever order
            // the database returns.
            return DataContext.Punches.Where(o => o.PunchDateTime >= startTime && o.PunchDateTime <= endTime &&
                o.UserId == userId && o.Deleted == false).Select(ConvertPunchDataToPunch).ToList();
        }

        public static DtoPunch ConvertPunchDataToPunch(Punch punchEntity)
        {
            // A null entity passes through as null, which lets the FirstOrDefault lookups above
            // return null instead of throwing.
            if (punchEntity == null)
            {
                return null;
            }

            // The XML column holds a PunchData wrapper, and only its Punch is returned.
            var punchData = (PunchData)ObjUtils.Deserialize(punchEntity.PunchData, FormatterType.Xml);
            // The column time replaces the serialized one, so DTO times agree with the times used
            // in queries.
            punchData.Punch.PunchDateTime = punchEntity.PunchDateTime;

            return punchData.Punch;
        }

        public List<DtoPunch> GetAllPunchesByDate(DateTime startDate, DateTime endDate)
        {
            // Covers all users and orders newest first, with filtering and sorting done in SQL
            // before conversion.
            return DataContext.Punches.Where(o => o.Deleted == false
                                                  && o.PunchDateTime >= startDate && o.PunchDateTime <= endDate).OrderByDescending(o => o.PunchDateTime)
                                                  .Select(ConvertPunchDataToPunch).ToList();
        }

        public Dictionary<Guid, List<DtoPunch>> GetAllPunchesByDateAsc(DateTime startDate, DateTime endDate, bool includeDeleted = false)
        {
            var punchesByUser = new Dictionary<Guid, List<DtoPunch>>();

            // Explicitly defining .ToList() here to force a synchronous call. Because the subsequent call to OrderBy() is wrapped in
            // foreach(), it gets executed asynchronously. This causes a SqlCe DataReader to attempt to read while a previous DataReader
            // is still open and throws an InvalidOperationException.

            var punchEntities = DataContext.Punches.Where(o => o.PunchDateTime >= startDate && o.PunchDateTime <= endDate).ToList();
            // Deleted rows are removed in memory, because the whole range has already been loaded.
            if (!includeDeleted)
            {
                punchEntities = punchEntities.Where(pd => !pd.Deleted).ToList();
            }

            // Sorting before grouping keeps each user's list in ascending time. For example, user1
            // at 9:00, user2 at 9:30 and user1 at 17:00 give user1 [9:00, 17:00] and user2 [9:30].
            foreach (var punchEntity in punchEntities.OrderBy(o => o.PunchDateTime))
            {
                var currentPunch = ConvertPunchDataToPunch(punchEntity);
                if (!punchesByUser.ContainsKey(punchEntity.UserId))
                {
                    punchesByUser.Add(punchEntity.UserId, new List<DtoPunch>());
                }

                punchesByUser[currentPunch.UserId].Add(currentPunch);
            }

            return punchesByUser;
        }

        public List<DtoPunch> GetAllPunchesWithAdjustmentDeclined(DateTime startDate, DateTime endDate)
        {
            var punches = new List<DtoPunch>();

            // Covers any user and includes deleted punches. Filtering runs in SQL, and sorting
            // oldest first runs in memory after ToList.
            foreach (var punch in
                        DataContext.Punches.Where(o => o.HasAdjustmentsDeclined &&
                            o.PunchDateTime >= startDate && o.PunchDateTime <= endDate)
                            .ToList()
                            .OrderBy(o => o.PunchDateTime))
            {
                var convertedPunch = ConvertPunchDataToPunch(punch);
                punches.Add(convertedPunch);
            }

            return punches;
        }

        public List<DtoPunch> GetAllPunchesWithAdjustmentUnacknowledged(DateTime startDate, DateTime endDate, Guid userId)
        {
            var punches = new List<DtoPunch>();

            // Works like the declined query, but for one user and the unacknowledged flag.
            foreach (var punch in
                        DataContext.Punches.Where(o => o.HasAdjustmentsUnacknowledged &&
                            o.PunchDateTime >= startDate && o.PunchDateTime <= endDate
                            && o.UserId == userId)
                            .ToList()
                            .OrderBy(o => o.PunchDateTime))
            {
                var convertedPunch = ConvertPunchDataToPunch(punch);
                punches.Add(convertedPunch);
            }

            return punches;
        }

        public List<DtoPunch> GetAllPunchesMarkedDeleted(DateTime periodStartDate, DateTime periodEndDate)
        {
            var punches = new List<DtoPunch>();

            // Returns all punches flagged Deleted, sorted oldest first in memory and converted to
            // DTOs.
            foreach (var punch in
                        DataContext.Punches.Where(o => o.Deleted == true)
                            .ToList()
                            .OrderBy(o => o.PunchDateTime))
            {
                var convertedPunch = ConvertPunchDataToPunch(punch);
                punches.Add(convertedPunch);
            }

            return punches;
        }
    }
}
