// Stand-in for the vendor platform's VBTypingAssistSettings: the Visual Basic editor's typing help.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.VB.TypingAssist
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Visual Basic typing assistance")]
  public class VBTypingAssistSettings
  {
    [SettingsEntry(false, "Insert End constructs on Enter")] public bool InsertEndConstructsOnEnter { get; set; }
  }
}
