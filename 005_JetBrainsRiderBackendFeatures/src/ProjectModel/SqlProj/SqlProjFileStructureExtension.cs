/*
 * Passes the DefaultFileStructure property of a .sqlproj project to the project model view as a
 * name and value pair. A missing project, a non-SQL project, or an empty or absent property falls
 * through to the base extension, which then sets the out values.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;

namespace JetBrains.Rider.Backend.Features.ProjectModel.SqlProj
{
  [SolutionInstanceComponent]
  public class SqlProjFileStructureExtension : ProjectModelViewPresenterExtension
  {
    const string FileStructurePropertyName = "DefaultFileStructure";

    public override bool TryAddUserData(IProjectMark projectMark, [CanBeNull] IProject project, out string name, out string value)
    {
      // Only for .sqlproj projects
      if (project == null || !projectMark.IsSqlProject())
        return base.TryAddUserData(projectMark, project, out name, out value);

      // Example: if the project requests DefaultFileStructure with a non-empty value, the property
      // name becomes the key and that text is returned unchanged as the value.
      var fileStructureValue = project.GetUniqueRequestedProjectProperty(FileStructurePropertyName);
      if (string.IsNullOrEmpty(fileStructureValue))
        return base.TryAddUserData(projectMark, project, out name, out value);

      name = FileStructurePropertyName;
      value = fileStructureValue;
      return true;
    }
  }
}
