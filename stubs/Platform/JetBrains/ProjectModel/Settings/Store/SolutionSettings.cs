// Stand-in for the vendor platform's SolutionSettings: the settings layers of a solution, shared
// (kept with the solution) and personal. The stand-in settings store keeps one layer of values, the
// application's, so both write to it.
using JetBrains.Application.Settings;

namespace JetBrains.ProjectModel.Settings.Store
{
  [SolutionComponent]
  public class SolutionSettings
  {
    private readonly ISettingsStore myStore;

    public SolutionSettings(ISettingsStore store) { myStore = store; }

    public IContextBoundSettingsStore BindForWritingToSolutionShared() => myStore.BindToContextTransient(ContextRange.ApplicationWide);

    public IContextBoundSettingsStore BindForWritingToSolutionPersonal() => myStore.BindToContextTransient(ContextRange.ApplicationWide);
  }
}
