// Stand-in for the vendor platform's NuGetLockFileTracker, which follows the assets files that the
// restores of the solution's projects write; it is idle while no restore writes one, and the
// stand-in runs no restores of its own.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.NuGet.ProjectModel
{
  [SolutionComponent]
  public class NuGetLockFileTracker
  {
    public NuGetLockFileTracker(Lifetime lifetime)
    {
      IsIdle = new Property<bool>(lifetime, "NuGetLockFileTracker.IsIdle") { Value = true };
    }

    public IProperty<bool> IsIdle { get; }
  }
}
