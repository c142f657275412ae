// Stand-in for the vendor platform's NuGetFileTrackingRestoreMarkService: the marks of restores that
// the tracking of restore outputs found. A plain host piece: it holds none here.
namespace JetBrains.ProjectModel.NuGet.Common.FileTracking
{
  [SolutionComponent]
  public class NuGetFileTrackingRestoreMarkService
  {
  }
}
