// Stand-in for the vendor platform's NuGetRestoreStrategy: which projects a restore restores, and how.
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public enum NuGetRestoreStrategy
  {
    All,
    FromDotNet6,
    FromDotNet7,
    CreateEvenIfSpecFileAlreadyExists,
    AllSolution
  }
}
