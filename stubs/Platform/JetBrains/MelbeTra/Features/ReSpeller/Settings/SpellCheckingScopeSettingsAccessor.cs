// Stand-in for the vendor platform's SpellCheckingScopeSettingsAccessor: the settings key of what the spell checker checks.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Features.ReSpeller.Settings
{
  /// <summary>
  /// Ten boolean entries with their defaults: all on except inherited members and non-localizable
  /// strings, stored under the environment root key.
  /// </summary>
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Spell checking scope")]
  public class SpellCheckingScopeSettingsAccessor
  {
    [SettingsEntry(true, "Check locals")] public bool CheckLocals { get; set; }
    [SettingsEntry(false, "Check inherited members")] public bool CheckInheritedMembers { get; set; }
    [SettingsEntry(true, "Check verbatim strings")] public bool CheckVerbatimStrings { get; set; }
    [SettingsEntry(false, "Check non-localizable strings")] public bool CheckNonLocalizableStrings { get; set; }
    [SettingsEntry(true, "Check doc comments according to the visibility of their members")] public bool DocCommentsUseMemberModifiers { get; set; }
    [SettingsEntry(true, "Check private members")] public bool CheckPrivate { get; set; }
    [SettingsEntry(true, "Check public members")] public bool CheckPublic { get; set; }
    [SettingsEntry(true, "Check protected members")] public bool CheckProtected { get; set; }
    [SettingsEntry(true, "Check internal members")] public bool CheckInternal { get; set; }
    [SettingsEntry(true, "Check protected internal members")] public bool CheckProtectedInternal { get; set; }
  }
}
