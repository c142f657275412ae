/*
 * Adds an extension method that reads the Children property of a SchemaDiffEntry through a
 * compiled accessor, looked up by name rather than bound at compile time.
 */
using System.Collections.Generic;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Rider.SqlProj.Worker.Unsafe.Utils;

namespace Rider.SqlProj.Worker.Unsafe;

public static class SchemaDiffEntryExtensions
{
  /// <summary>
  /// Built once during type initialization. If SchemaDiffEntry has no instance property named
  /// Children, public or not, the first use of this class fails.
  /// </summary>
  private static readonly InstanceProperty<IList<SchemaDiffEntry>> ourChildrenProperty  = ExpressionBuilder.InstanceProperty<IList<SchemaDiffEntry>>(typeof(SchemaDiffEntry), "Children");

  public static IList<SchemaDiffEntry> GetChildren(this SchemaDiffEntry schemaDiffEntry)
  {
    return ourChildrenProperty.Get(schemaDiffEntry);
  }
}
