// Stand-in for the vendor platform's RoslynEnabledInSettings: whether the settings turn the
// worker's analyzers on.
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;

namespace JetBrains.Roslyn.Host.Integration.Settings
{
  [SolutionComponent]
  public class RoslynEnabledInSettings
  {
    public IViewableProperty<bool> EnabledInSettings { get; } = new ViewableProperty<bool>(false);
  }
}
