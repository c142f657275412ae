/*
 * Registers the search-engine online help provider as a shell component. It passes the lifetime
 * and settings store straight to the base class and adds no behavior.
 */
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.OnlineHelp;
using JetBrains.Application.Settings;
using JetBrains.Diagnostics;
using JetBrains.IDE;
using JetBrains.Platform.Help;

namespace JetBrains.Rider.Backend.Features.OnlineHelp
{
  [ShellComponent]
  public class RiderSearchEngineCompiledElementOnlineHelpProvider : SearchEngineCompiledElementOnlineHelpProvider
  {
    public RiderSearchEngineCompiledElementOnlineHelpProvider(Lifetime lifetime, ISettingsStore settingsStore)
      : base(lifetime, settingsStore)
    {
    }
  }
}
