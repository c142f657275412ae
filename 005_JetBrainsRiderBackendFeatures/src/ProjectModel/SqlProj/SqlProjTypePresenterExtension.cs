/*
 * Adds a "SqlProj.Type" entry to the project model view data for SQL projects, with the value
 * "Legacy" or "Sdk". The legacy check runs first, so a project matching both is reported as
 * Legacy. Null projects and non-SQL projects fall through to the base implementation.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;

namespace JetBrains.Rider.Backend.Features.ProjectModel.SqlProj
{
  [SolutionInstanceComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class SqlProjTypePresenterExtension : ProjectModelViewPresenterExtension
  {
    private const string SqlProjType = "SqlProj.Type";

    public override bool TryAddUserData(IProjectMark projectMark, IProject project, out string name, out string value)
    {
      if (project is not null)
      {
        if (project.IsLegacySqlProject())
        {
          name = SqlProjType;
          value = "Legacy";
          return true;
        }

        if (project.IsSdkSqlProject())
        {
          name = SqlProjType;
          value = "Sdk";
          return true;
        }
      }

      return base.TryAddUserData(projectMark, project, out name, out value);
    }
  }
}
