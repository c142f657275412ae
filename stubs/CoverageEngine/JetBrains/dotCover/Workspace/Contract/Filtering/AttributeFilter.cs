// Stand-in for the coverage core's attribute filter: code marked with an attribute whose class
// matches the mask is not covered.
namespace JetBrains.dotCover.Workspace.Contract.Filtering
{
  public sealed record AttributeFilter(string ClassMask, bool IsEnabled);
}
