// Stand-in for the coverage core's information about a region of source code that coverage data
// is mapped to.
namespace JetBrains.dotCover.Workspace.Contract.SourceCodeMapping
{
  public sealed class SourceCodeInfo
  {
  }
}
