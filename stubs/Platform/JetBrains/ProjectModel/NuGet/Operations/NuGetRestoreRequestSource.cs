// Stand-in for the vendor platform's NuGetRestoreRequestSource: what asked for a restore.
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public enum NuGetRestoreRequestSource
  {
    Toolbox,
    FrontendProtocol
  }
}
