/*
 * Data access for SystemSetting rows on top of GenericDal. It supplies the key selector and
 * queries by node type, name, parent and id. Each query runs at once through ToList or
 * FirstOrDefault and returns materialized entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.Mapper.Configuration
{
    public class SystemSettingDal : GenericDal<SystemSetting>
    {
        protected override Func<SystemSetting, Guid> PrimaryKeyField
        {
            get { return ss => ss.SystemSettingId; } 
        }

        public override List<SystemSetting> SelectRecordAll()
        {
            return DataContext.SystemSettings.Select(ss => ss).ToList();
        }

        public List<SystemSetting> SelectSubsystems()
        {
            // Filters on the literal NodeTypeId 1 and returns every matching row.
            return DataContext.SystemSettings.Where(ss => ss.NodeTypeId == 1).ToList();
        }

        public List<SystemSetting> SelectByName(string name)
        {
            // Names are not treated as unique: every match is returned, and an unknown name gives
            // an empty list.
            return DataContext.SystemSettings.Where(ss => ss.Name == name).ToList();
        }

        public List<SystemSetting> SelectChildNodes(Guid parent)
        {
            return DataContext.SystemSettings.Where(ss => ss.ParentSettingId == parent).ToList();
        }

        public override SystemSetting SelectRecordById(Guid id)
        {
            // Returns null when no row has the given id.
            return DataContext.SystemSettings.Where(ss => ss.SystemSettingId == id).FirstOrDefault();
        }
    }
}
