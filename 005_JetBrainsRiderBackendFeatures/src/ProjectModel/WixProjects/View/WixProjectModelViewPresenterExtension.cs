/*
 * Gives the project view a WixSchemaDirectory user-data entry that points at the WiX schema
 * folder, which is a directory named doc. The folder is searched for first under WixToolPath and
 * then next to WixInstallPath, which are the two properties WixProjectPropertiesRequest asks
 * project loading to evaluate. When neither yields an existing absolute directory, or the project
 * is null, the base extension decides the result.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.Properties;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.WixProjects.View
{
  [SolutionInstanceComponent]
  public class WixProjectModelViewPresenterExtension : ProjectModelViewPresenterExtension
  {
    private const string WixSchemaDirectoryName = "doc";
    private const string WixSchemaDirectoryProperty = "WixSchemaDirectory";

    public override bool TryAddUserData(IProjectMark projectMark, IProject project, out string name, out string value)
    {
      if (project != null)
      {
        // An empty path here means neither property led to an existing folder, so control falls
        // through to the base method.
        var directoryPath = GetWixDocumentDirectory(project);
        if (!directoryPath.IsEmpty)
        {
          name = WixSchemaDirectoryProperty;
          value = directoryPath.FullPath;
          return true;
        }
      }

      return base.TryAddUserData(projectMark, project, out name, out value);
    }

    [NotNull]
    private static FileSystemPath GetWixDocumentDirectory([NotNull] IProject project)
    {
      // WixToolPath is checked first. Its doc subfolder is used only when the combined path is
      // absolute and exists on disk, and otherwise the install path is tried.
      var toolPath = project.GetUniqueRequestedProjectProperty(WixProjectPropertiesRequest.WixToolPathPropertyName);
      if (toolPath.IsNotEmpty())
      {
        var fileSystemPath = FileSystemPath.TryParse(toolPath).Combine(WixSchemaDirectoryName);
        if (fileSystemPath.IsAbsolute && fileSystemPath.ExistsDirectory)
          return fileSystemPath;
      }

      var installPath = project.GetUniqueRequestedProjectProperty(WixProjectPropertiesRequest.WixInstallPathPropertyName);
      if (installPath.IsNotEmpty())
      {
        var path = FileSystemPath.TryParse(installPath);
        // A trailing bin folder is stepped over, with a case-insensitive match. For example, X\bin
        // gives X\doc, and X without bin also gives X\doc.
        var directoryName = (path.Name.Equals("bin", System.StringComparison.OrdinalIgnoreCase) ? path.Parent : path).Combine(WixSchemaDirectoryName);
        if (directoryName.IsAbsolute && directoryName.ExistsDirectory)
          return directoryName;
      }

      // This is the "not found" result that TryAddUserData checks with IsEmpty.
      return FileSystemPath.Empty;
    }
  }
}
