/*
 * Wraps a Guid as a session id type, with implicit conversions both ways so a Guid and the wrapper
 * can be used interchangeably.
 */
using System;

namespace Rider.SqlProj.Worker.SchemaComparison
{
  public class SchemaCompareSessionId
  {
    public Guid Id { get; }

    public SchemaCompareSessionId(Guid id)
    {
      Id = id;
    }

    public static implicit operator SchemaCompareSessionId(Guid guid) => new SchemaCompareSessionId(guid);
    public static implicit operator Guid(SchemaCompareSessionId wrapper) => wrapper.Id;
  }
}
