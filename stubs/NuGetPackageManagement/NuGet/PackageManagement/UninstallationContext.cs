// Stand-in for NuGet's UninstallationContext: whether uninstalling a package removes its dependencies
// too, and whether it may break packages that depend on it.
namespace NuGet.PackageManagement
{
  public class UninstallationContext
  {
    public UninstallationContext(bool removeDependencies = false, bool forceRemove = false)
    {
      RemoveDependencies = removeDependencies;
      ForceRemove = forceRemove;
    }

    public bool RemoveDependencies { get; }
    public bool ForceRemove { get; }
  }
}
