/*
 * Connects a SQL project to an ErrorManager by installing a ProjectErrorManagerLimiter and
 * refreshing. It refreshes again whenever SuppressTSqlWarnings or TreatTSqlWarningsAsErrors
 * changes. It maps each DataSchemaError to two RD problem types: the frontend one also carries the
 * project Guid. Both use the same escalated severity.
 */
using System;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Problems;
using Rider.SqlProj.Worker.Projects.Translators;
using Rider.SqlProj.Worker.SchemaComparison.Translators;

namespace Rider.SqlProj.Worker.Projects.Problems
{
  internal class
    SqlProjectErrorProvider : IErrorProvider<RdSqlProjWorkerProblem>, IErrorProvider<RdSqlProjProblem>
  {
    public ErrorManager ErrorManager { get; }
    private readonly SqlProject mySqlProject;
    private readonly IErrorManagerLimiter myErrorManagerLimiter;

    public SqlProjectErrorProvider(Lifetime lifetime, ErrorManager errorManager, SqlProject sqlProject)
    {
      mySqlProject = sqlProject;
      myErrorManagerLimiter = new ProjectErrorManagerLimiter(sqlProject);
      ErrorManager = errorManager;
      // The limiter is installed before the first Refresh so that refresh already applies this
      // project's suppression and warning settings.
      errorManager.ErrorManagerLimiter = myErrorManagerLimiter;
      
      errorManager.Refresh();

      // The subscription ends with the lifetime, and changes to any other property trigger no
      // refresh.
      sqlProject.PropertyChanged.Advise(lifetime, property =>
      {
        if (!ShouldUpdateErrorsOnPropertyChange(property))
        {
          return;
        }

        errorManager.Refresh();
      });
    }

    /// <summary>
    /// Explicit implementations are needed because both interfaces declare MapToRdProblem with the
    /// same parameter but different return types.
    /// </summary>
    RdSqlProjWorkerProblem IErrorProvider<RdSqlProjWorkerProblem>.MapToRdProblem(DataSchemaError error)
    {
      return error.ToRdProblemFrontend(mySqlProject.Guid, GetSeverity(error));
    }

    RdSqlProjProblem IErrorProvider<RdSqlProjProblem>.MapToRdProblem(DataSchemaError error)
    {
      return error.ToRdProblemBackend(GetSeverity(error));
    }

    private static bool ShouldUpdateErrorsOnPropertyChange(RdSqlProjectProperty property)
    {
      return property.Name switch
      {
        "SuppressTSqlWarnings" => true,
        "TreatTSqlWarningsAsErrors" => true,
        _ => false
      };
    }

    private ErrorSeverity GetSeverity(DataSchemaError error)
    {
      var severity = error.Severity;
      // The limiter is asked on every call, so the current property value applies: a Warning
      // becomes Error when it is true, and other severities pass through unchanged.
      if (error.Severity == ErrorSeverity.Warning
          && myErrorManagerLimiter.TreatTSqlWarningsAsErrors(ErrorManager))
      {
        severity = ErrorSeverity.Error;
      }

      return severity;
    }
  }
}
