// Stand-in for the vendor platform's NuGetPackageReferenceRestoreResult: what a restore did to one
// package reference.
namespace JetBrains.ProjectModel.NuGet.Restoring
{
  public enum NuGetPackageReferenceRestoreResult
  {
    AlreadyRestored,
    Restored,
    Failed
  }
}
