// Stand-in for the vendor platform's NuGetOperationsRestoreMarkService: the marks of restores that the
// IDE's package operations ran. A plain host piece: it holds none here.
namespace JetBrains.ProjectModel.NuGet.Common.FileTracking
{
  [SolutionComponent]
  public class NuGetOperationsRestoreMarkService
  {
  }
}
