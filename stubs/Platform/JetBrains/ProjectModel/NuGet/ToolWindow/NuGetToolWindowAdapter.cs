// Stand-in for the vendor platform's NuGetToolWindowAdapter: the product's NuGet tool window, which
// other features ask to look a package up.
using JetBrains.ProjectModel.NuGet.PsiSearching;

namespace JetBrains.ProjectModel.NuGet.ToolWindow
{
  public abstract class NuGetToolWindowAdapter
  {
    public abstract bool IsAvailable { get; }
    public abstract void ShowLookupTab(string searchQuery, NuGetLookupMode lookupMode, bool extendedSearch = false, IProject project = null);
  }
}
