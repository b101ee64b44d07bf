/*
 * Connection settings for an entity connection. Only ConnectionString is settable, and
 * ValueChanged is raised to report changes.
 */
using System;

namespace Renrotec.DAL.Connection
{
  public interface IEntityConnectionProperties
  {
    string ConnectionString { get; set; }

    string Provider { get; }

    string Metadata { get; }

    event EventHandler ValueChanged;
  }
}
