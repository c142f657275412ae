// Stand-in for the vendor platform's NavigationModeProvider: where navigation to code of a compiled
// library leads; the product's provider overrides it.
using JetBrains.Application.DataContext;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.ExternalSource;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.ExternalSources
{
  [SolutionComponent]
  public class NavigationModeProvider
  {
    public NavigationModeProvider(Lifetime lifetime, ISettingsStore settingsStore)
    {
    }

    public virtual ExternalSourcesNavigationMode GetNavigationMode() => ExternalSourcesNavigationMode.MetadataView;

    public virtual ExternalSourcesNavigationMode GetNavigationMode(IDataContext context) => GetNavigationMode();
  }
}
