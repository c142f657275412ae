/*
 * A solution component whose navigation mode for external sources is fixed. Both overloads return
 * the same mode and ignore settings and any data context.
 */
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.ExternalSources;
using JetBrains.MelbeTra.Feature.Services.ExternalSource;
using JetBrains.Application.DataContext;

namespace JetBrains.Rider.Backend.Features.OverridenFeatureSettings
{
  [SolutionComponent]
  public class RiderNavigationModeProvider : NavigationModeProvider
  {
    /// <summary>
    /// The lifetime and settings store only reach the base class; the overrides below never read
    /// them.
    /// </summary>
    public RiderNavigationModeProvider([NotNull] Lifetime lifetime, [NotNull] ISettingsStore settingsStore)
      : base(lifetime, settingsStore)
    {
    }

    public override ExternalSourcesNavigationMode GetNavigationMode()
    {
      return ExternalSourcesNavigationMode.OpenIntegratedDecompiler;
    }

    public override ExternalSourcesNavigationMode GetNavigationMode(IDataContext context)
    {
      return ExternalSourcesNavigationMode.OpenIntegratedDecompiler;
    }
  }
}
