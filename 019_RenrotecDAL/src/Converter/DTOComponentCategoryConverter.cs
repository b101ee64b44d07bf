/*
 * Converts a ComponentCategory DTO back into its entity as an AutoMapper type converter, in the
 * same way the entity-to-DTO converter works in reverse. Scalars are copied directly, the tag is
 * mapped through the static Mapper, and rules are copied through DTOtoDAL.CollectionCopy.
 */
using System;
using System.Reflection;
using AutoMapper;
using Dto = Renrotec.DAL.DTO.MenuItems;
using Entity = Renrotec.DAL.ComponentCategory;
using Renrotec.DAL.DTO;

namespace Renrotec.DAL.Converter
{
    public class DTOComponentCategoryConverter : DTOtoDAL, ITypeConverter<Dto.ComponentCategory, Entity>
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Entity Convert(ResolutionContext context)
        {
            var source = (Dto.ComponentCategory)context.SourceValue;
            var dest = new Entity();

            // Expects a non-null source, since this first property read dereferences it. A null
            // source value throws NullReferenceException here.
            dest.ComponentCategoryId = source.ComponentCategoryId;
            dest.Description = source.Description;
            dest.DisplayOrder = source.DisplayOrder;
            dest.Name = source.Name;
            // The entity tag is created only when the DTO carries one.
            if (source.ComponentCategoryTag != null)
            {
                var tag = new ComponentCategoryTag();
                AutoMapper.Mapper.Map(source.ComponentCategoryTag, tag);
                dest.ComponentCategoryTag = tag;
            }

            // The rule list is assigned only when the DTO has at least one rule, so an empty DTO
            // list leaves the entity's rules as constructed.
            if (source.MenuItemComponentCategoryRules != null && source.MenuItemComponentCategoryRules.Count > 0)
            {
                dest.MenuItemComponentCategoryRules = new System.Collections.Generic.List<MenuItemComponentCategoryRule>();
                CollectionCopy(source.MenuItemComponentCategoryRules, dest.MenuItemComponentCategoryRules);
            }
            return dest;
        }
    }
}
