/*
 * Declares the Rider debugger settings tree: RiderDebuggerSettings is an empty parent key, and two
 * child keys under it hold a boolean entry that defaults to true and the symbol server list
 * string. All descriptions are resource names looked up in Strings.
 */
using System.Reflection;
using System.Linq.Expressions;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Implementation;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Debugger.Settings
{
  [SettingsKey(typeof(Missing), typeof(Strings), "RiderDebuggerSettingsSettingDescription")]
  public class RiderDebuggerSettings
  {
  }

  [SettingsKey(typeof(RiderDebuggerSettings), typeof(Strings), "RestoreDecompileSettingsSettingDescription")]
  public class RiderRestoreDecompileSettingsKey
  {
    [SettingsEntry(true, typeof(Strings), "TemporarySettingToRestoreDecompileMethodsSettingDescription")]
    public bool RestoreDecompileSetting;
  }

  [SettingsKey(typeof(RiderDebuggerSettings), typeof(Strings), "ListOfSymbolServerUrlsSettingDescription")]
  public class RiderSymbolServersSettingsKey
  {
    /// <summary>
    /// A reusable selector for the SymbolServers entry, for code that addresses settings through
    /// lambda expressions.
    /// </summary>
    public static readonly Expression<System.Func<RiderSymbolServersSettingsKey, string>> ServerListValueExpression = key => key.SymbolServers;

    [SettingsEntry("", typeof(Strings), "UrlsOfSymbolServersSettingDescription")]
    public string SymbolServers;
  }
}
