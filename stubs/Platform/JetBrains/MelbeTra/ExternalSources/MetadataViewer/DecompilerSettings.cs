// Stand-in for the vendor platform's DecompilerSettings: the settings of the decompiler that shows
// the code of compiled assemblies.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.ExternalSources.MetadataViewer
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Decompiler")]
  public class DecompilerSettings
  {
    [SettingsEntry(true, "Decompile the bodies of methods")] public bool DecompileMethodBodies { get; set; }
  }
}
