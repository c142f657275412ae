/*
 * Gives ErrorManager its per-project limits: warnings become errors per a project property,
 * suppression is decided by the project, and errors are capped at 10000.
 */
using Microsoft.Data.Tools.Schema;

namespace Rider.SqlProj.Worker.Projects.Problems
{
  internal class ProjectErrorManagerLimiter : IErrorManagerLimiter
  {
    private readonly SqlProject mySqlProject;

    public ProjectErrorManagerLimiter(SqlProject sqlProject)
    {
      mySqlProject = sqlProject;
    }

    public bool TreatTSqlWarningsAsErrors(ErrorManager errorManager)
    {
      // A null property result counts as false.
      return mySqlProject.GetPropertyAsBoolean("TreatTSqlWarningsAsErrors") ?? false;
    }

    public bool IsSuppressed(ErrorManager errorManager, DataSchemaError theError)
    {
      return mySqlProject.IsErrorSuppressed(theError);
    }

    public int ErrorLimit => 10000;
  }
}
