/*
 * Marks files in SQL projects for the project model view. A file whose build action is BUILD
 * yields the pair SqlProj.DocumentToBind and the file's persistent ID. A file with no project, in
 * a non-SQL project, or with any other build action falls through to the base extension, which
 * then sets the out values.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Features.ProjectModel.SqlProj;

namespace JetBrains.Rider.Backend.Features.ProjectModel.SqlProj
{
  [SolutionInstanceComponent]
  public class SqlProjProjectModelViewPresenterExtension : ProjectModelViewPresenterExtension
  {
    const string sqlProjDocumentToBind = "SqlProj.DocumentToBind";

    public override bool TryAddUserData(IProjectFile projectFile, out string name, out string value)
    {
      var project = projectFile.GetProject();
      
      if (project == null || !project.IsSqlProject())
        return base.TryAddUserData(projectFile, out name, out value);

      // Only files with a SqlBuildAction
      if (!IsBuildAction(projectFile, project))
        return base.TryAddUserData(projectFile, out name, out value);

      // Mark the file so the Rider frontend knows that it shouldn't use non-backend means to determine the BuildAction
      name = sqlProjDocumentToBind;
      value = projectFile.GetPersistentID();
      return true;
    }

    /// <summary>
    /// Reads the build action for the single target framework returned by
    /// GetRandomTargetFrameworkId, so in a project with several frameworks only that framework's
    /// setting decides the result.
    /// </summary>
    private static bool IsBuildAction([NotNull] IProjectFile projectFile, [NotNull] IProject project)
    {
      TargetFrameworkId targetFrameworkId = project.GetRandomTargetFrameworkId();
      return projectFile.Properties.GetBuildAction(targetFrameworkId) == BuildAction.BUILD;
    }
  }
}
