// Stand-in for the vendor platform's ContextActionsMenuBuilders: the base of the builders of the
// menus of context actions, and the context of the cleanup menu: what the actions see at the caret,
// and the profile of the silent cleanup that the solution's settings name.
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.ContextActions;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  public abstract class ContextActionsMenuBuilders
  {
    public class CleanupMenuBuildContext
    {
      public CleanupMenuBuildContext(IContextActionDataProvider dataProvider) => DataProvider = dataProvider;

      public IContextActionDataProvider DataProvider { get; }

      public CodeCleanupProfile GetSilentProfile()
      {
        var solution = DataProvider.Solution;
        var settingsStore = solution.GetComponent<ISettingsStore>().BindToContextTransient(ContextRange.Smart(solution.ToDataContext()));
        return solution.GetComponent<CodeCleanupSettingsComponent>().GetSilentCleanupProfile(settingsStore);
      }
    }
  }
}
