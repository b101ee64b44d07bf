/*
 * Shared by the entity-to-DTO converters. CollectionCopy maps each source element into a new TD
 * through AutoMapper's static Mapper and appends it. dest is not cleared, and src must be
 * non-null.
 */
using System.Collections.Generic;
using AutoMapper;
using Dto = Renrotec.DAL.DTO.MenuItems;

namespace Renrotec.DAL.Converter
{
    public class DALtoDTO
    {
        public static void CollectionCopy<TS, TD>(ICollection<TS> src, ICollection<TD> dest)
            where TD : class, new()
            where TS : class, new()
        {
            foreach (var s in src)
            {
                var d = new TD();
                AutoMapper.Mapper.Map(s, d);
                dest.Add(d);
            }
        }
    }
}
