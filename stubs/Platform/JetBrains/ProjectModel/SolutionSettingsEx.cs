// Stand-in for the vendor platform's helpers of a solution's settings: the settings store bound to the solution.
using JetBrains.Application.Settings;

namespace JetBrains.ProjectModel
{
  public static class SolutionSettingsEx
  {
    public static IContextBoundSettingsStore GetSettingsStore(this ISolution solution) =>
      solution.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.ApplicationWide);
  }
}
