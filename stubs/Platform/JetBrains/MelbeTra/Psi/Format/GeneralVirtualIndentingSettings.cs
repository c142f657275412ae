// Stand-in for the vendor platform's GeneralVirtualIndentingSettings: the editor's virtual indents.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Psi.Format
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Virtual indenting")]
  public class GeneralVirtualIndentingSettings
  {
    [SettingsEntry(false, "Indent code virtually")] public bool EnableVirtualIndenting;
    [SettingsEntry(false, "Fix the alignment for inlay hints")] public bool FixAlignmentForInlayHints;
  }
}
