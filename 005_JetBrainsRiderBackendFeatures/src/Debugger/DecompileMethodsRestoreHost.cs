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
      var boundSettingsStoreLive = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      var restoreSetting = boundSettingsStoreLive.GetValue((RiderRestoreDecompileSettingsKey s)=>s.RestoreDecompileSetting);
      if (!restoreSetting)
        return;
      boundSettingsStoreLive.SetValue((DecompilerSettings s) => s.DecompileMethodBodies, true);
      boundSettingsStoreLive.SetValue((RiderRestoreDecompileSettingsKey s) => s.RestoreDecompileSetting, false);
    }
  }
}
