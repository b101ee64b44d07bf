using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Renrotec.DAL.Mapper.Configuration
{
    /// <summary>
    /// Data access for programs; every query eager-loads ProgramQualifiers so callers get
    /// qualifiers without further queries.
    /// </summary>
    public class ProgramDal : GenericDal<Program>, IProgramDal
    {
        protected override Func<Program, Guid> PrimaryKeyField
        {
            get
            {
                return x => x.ProgramId;
            }
        }

        public override List<Program> SelectRecordAll()
        {
            return DataContext.Programs.Include("ProgramQualifiers").Select(p => p).ToList();
        }

        public override Program SelectRecordById(Guid id)
        {
            // Returns null when no program has this id.
            return DataContext.Programs.Include("ProgramQualifiers").FirstOrDefault(x => x.ProgramId == id);
        }

        /// <summary>
        /// Selects a program with given code (default: Active only)
        /// </summary>
        /// <param name="code">Code to select with</param>
        /// <param name="activeOnly">True to select only active program - False to select only inactive programs</param>
        /// <returns>Program</returns>
        public Program SelectRecordByCode(int code, bool activeOnly = true)
        {
            // activeOnly is compared for equality, so false returns only inactive programs, never
            // both; with several matches one unspecified program is returned.
            return DataContext.Programs.Include("ProgramQualifiers").FirstOrDefault(x => x.ExternalCode == code && x.IsActive == activeOnly);
        }

        /// <summary>
        /// Selects a program by combo type
        /// </summary>
        /// <param name="type">Type of combo to select (Combination / Set)</param>
        /// <returns>List of Programs</returns>
        public IList<Program> SelectRecordByProgramTypeEnum(string type)
        {
            // Matching ignores case only where the query translates ToLower; a null type throws
            // before the query runs.
            return DataContext.Programs.Include("ProgramQualifiers").Where(x => x.ProgramTypeEnum.ToLower() == type.ToLower()).ToList();
        }
    }
}
