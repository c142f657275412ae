using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Features.Debugger.Settings;
using JetBrains.MelbeTra.ExternalSources.MetadataViewer;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [ShellComponent]
  public class DecompileMethodsRestoreHost
  {
    public DecompileMethodsRestoreHost(Lifetime lifetime, [NotNull] ISettingsStore settingsStore)
    {
      // Reads and writes share one application-wide binding tied to the constructor's lifetime.
      var boundToContextLive = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      var oldState = boundToContextLive.GetValue((RiderRestoreDecompileSettingsKey s) => s.RestoreDecompileSetting);
      if (!oldState) // do nothing if the feature is turned off
      {
        return;
      }
      boundToContextLive.SetValue((DecompilerSettings s) => s.DecompileMethodBodies, true);
      // Clearing the flag makes later constructions return early until it is set again.
      boundToContextLive.SetValue((RiderRestoreDecompileSettingsKey s) => s.RestoreDecompileSetting, false);
    }
  }
}
