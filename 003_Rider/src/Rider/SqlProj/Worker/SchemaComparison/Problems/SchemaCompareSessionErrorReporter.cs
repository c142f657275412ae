/*
 * Connects a schema compare session's errors to the problem reporting frontend. The constructor
 * registers, for the session lifetime, a SchemaCompareErrorProvider built over the data model's
 * ErrorManager. AddError writes into that same ErrorManager, so new errors go where the registered
 * provider for this session id looks.
 */
using JetBrains.Lifetimes;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Problems;

namespace Rider.SqlProj.Worker.SchemaComparison.Problems
{
  internal class SchemaCompareSessionErrorReporter : ISchemaCompareSessionErrorReporter
  {
    private readonly ErrorManager myErrorManager;

    public SchemaCompareSessionErrorReporter(
      SchemaCompareSessionLifetime lifetime, SchemaCompareSessionId sessionId, SchemaCompareDataModel dataModel, ProblemsReporterToFrontend problemsReporter)
    {
      myErrorManager = dataModel.Errors;

      SchemaCompareErrorProvider errorProvider = new SchemaCompareErrorProvider(sessionId, myErrorManager);
      problemsReporter.Register(lifetime, errorProvider);
    }

    public void AddError(string message, SchemaCompareErrorCategory category)
    {
      myErrorManager.AddSchemaCompareError(message, category);
    }
  }
}
