// Stand-in for the vendor platform's CSharpNamingSettings: the C# naming settings; whether the
// naming rules that the code model detects in a solution's code are applied.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Psi.CSharp.Naming2
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "C# naming")]
  public class CSharpNamingSettings
  {
    [SettingsEntry(true, "Apply the naming rules detected in the code")] public bool ApplyAutoDetectedRules { get; set; }
  }
}
