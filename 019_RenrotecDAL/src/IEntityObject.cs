/*
 * Exposes an entity's Guid primary key for reading and writing.
 */
using System;

namespace Renrotec.DAL
{
  public interface IEntityObject
  {
    Guid PrimaryKey { get; set; }
  }
}
