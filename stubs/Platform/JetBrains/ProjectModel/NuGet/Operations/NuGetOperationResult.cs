// Stand-in for the vendor platform's NuGetOperationResult: how one package operation ended.
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public enum NuGetOperationResult
  {
    Success,
    Fail
  }
}
