// Stand-in for the coverage core's coverage filter: masks of the module, its version, the class
// and the function that it matches ('*' matches anything).
namespace JetBrains.dotCover.Workspace.Contract.Filtering
{
  public sealed record CoverageFilter(string ModuleMask, string ModuleVersionMask, string ClassMask, string FunctionMask, bool IsEnabled);
}
