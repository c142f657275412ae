/*
 * Declares an obsolete settings key with a server-list string that defaults to empty and a boolean
 * that defaults to true. Its parent key is typeof(Missing), and its description texts come from
 * the Strings resources.
 */
using System;
using System.Reflection;
using JetBrains.Application.Settings;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Debugger.Settings
{
  [SettingsKey(typeof(Missing), typeof(Strings), nameof(Strings.ListOfSymbolServerUrlsSettingDescription))]
  [Obsolete]
  public class SymbolServersSettingsKey
  {
    [SettingsEntry("", typeof(Strings), nameof(Strings.UrlsOfSymbolServersSettingDescription))]
    public string ServerListValue;
    
    [SettingsEntry(true, typeof(Strings), nameof(Strings.TemporarySettingToRestoreDecompileMethodsSettingDescription))]
    public bool RestoreDecompileSetting;
  }
}
