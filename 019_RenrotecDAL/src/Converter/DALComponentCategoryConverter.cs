/*
 * Converts a ComponentCategory entity into its DTO as an AutoMapper type converter. Scalar fields
 * are copied directly. The tag is mapped through the static Mapper, and the rule collection
 * through DALtoDTO.CollectionCopy, so both rely on maps registered for those types.
 */
using System;
using System.Reflection;
using AutoMapper;
using Dto = Renrotec.DAL.DTO.MenuItems;
using Entity = Renrotec.DAL.ComponentCategory;
using Renrotec.DAL.DTO;

namespace Renrotec.DAL.Converter
{
    public class DALComponentCategoryConverter : DALtoDTO, ITypeConverter<Entity, Dto.ComponentCategory>
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Dto.ComponentCategory Convert(ResolutionContext context)
        {
            // Any other source type fails this cast. A null source passes the cast and is handled
            // below.
            var source = (Entity) context.SourceValue;
            var dest = new Dto.ComponentCategory();

            if (source == null)
            {
                // A null entity maps to null, logged at debug level only.
                Log.DebugFormat("ComponentCategory source is null for {0}", context.ToString());
                return null;
            }

            dest.ComponentCategoryId = source.ComponentCategoryId;
            dest.Description = source.Description;
            dest.DisplayOrder = source.DisplayOrder;
            dest.Name = source.Name;
            // The tag is mapped into a new DTO only when present. Otherwise the DTO keeps what its
            // constructor set.
            if (source.ComponentCategoryTag != null)
            {
                var tag = new Dto.ComponentCategoryTag();
                AutoMapper.Mapper.Map(source.ComponentCategoryTag, tag);
                dest.ComponentCategoryTag = tag;
            }

            // A null or empty rule collection leaves the DTO's rules unassigned rather than set to
            // an empty list.
            if (source.MenuItemComponentCategoryRules != null && source.MenuItemComponentCategoryRules.Count > 0)
            {
                dest.MenuItemComponentCategoryRules = new System.Collections.Generic.List<Dto.MenuItemComponentCategoryRule>();
                CollectionCopy(source.MenuItemComponentCategoryRules, dest.MenuItemComponentCategoryRules);
            }
            return dest;
        }
    }
}
