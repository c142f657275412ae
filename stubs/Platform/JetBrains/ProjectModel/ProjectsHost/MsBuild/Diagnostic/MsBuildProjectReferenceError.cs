// Stand-in for the vendor platform's MsBuildProjectReferenceError: the diagnostic of a project reference that MSBuild could not resolve.
// No file here creates one; the problems view's dump names its type.
namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  public class MsBuildProjectReferenceError : JetBrains.ProjectModel.Features.Diagnostics.Diagnostic
  {
  }
}
