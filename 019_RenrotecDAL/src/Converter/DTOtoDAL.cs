/*
 * Shared by the DTO-to-entity converters. Each source element is mapped into a new TD through
 * AutoMapper's static Mapper and appended. dest is not cleared, and src must be non-null.
 */
using System;
using System.Collections.Generic;
using AutoMapper;

namespace Renrotec.DAL.Converter
{
    public class DTOtoDAL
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
