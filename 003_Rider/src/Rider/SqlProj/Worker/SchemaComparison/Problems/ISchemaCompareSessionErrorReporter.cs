/*
 * Receives schema-compare errors, each as a message plus an error category.
 */
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;

namespace Rider.SqlProj.Worker.SchemaComparison.Problems;

internal interface ISchemaCompareSessionErrorReporter
{
  void AddError(string message, SchemaCompareErrorCategory category);
}
