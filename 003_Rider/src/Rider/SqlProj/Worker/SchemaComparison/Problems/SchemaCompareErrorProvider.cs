/*
 * Adapts schema-compare errors to the protocol problem type. ErrorManager is exposed as given, and
 * each DataSchemaError is translated by ToRdSessionProblem with the stored session id, so every
 * problem is tagged with the session this provider was built for.
 */
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema;
using Rider.SqlProj.Worker.Problems;
using Rider.SqlProj.Worker.SchemaComparison.Translators;

namespace Rider.SqlProj.Worker.SchemaComparison.Problems;

internal class SchemaCompareErrorProvider : IErrorProvider<RdSqlProjWorkerProblem>
{
  private readonly SchemaCompareSessionId mySchemaCompareSessionId;

  public SchemaCompareErrorProvider(SchemaCompareSessionId schemaCompareSessionId, ErrorManager errorManager)
  {
    mySchemaCompareSessionId = schemaCompareSessionId;
    ErrorManager = errorManager;
  }

  public ErrorManager ErrorManager { get; }

  public RdSqlProjWorkerProblem MapToRdProblem(DataSchemaError error)
  {
    return error.ToRdSessionProblem(mySchemaCompareSessionId);
  }
}
