// Stand-in for the vendor platform's NuGetRestoreOutputPathResolver: where a project's restore
// writes its output.
namespace JetBrains.ProjectModel.NuGet.Common
{
  [SolutionComponent]
  public class NuGetRestoreOutputPathResolver
  {
  }
}
