// Stand-in for the vendor platform's MsBuildProjectLoadWithMissingPackages: the diagnostic of a project loaded while packages it references are missing.
// No file here creates one; the problems view's dump names its type.
namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  public class MsBuildProjectLoadWithMissingPackages : JetBrains.ProjectModel.Features.Diagnostics.Diagnostic
  {
  }
}
