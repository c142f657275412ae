/*
 * Stored settings holding the install folders of 32- and 64-bit IIS Express and the DLL paths of
 * the 32- and 64-bit ASP.NET Core Module.
 */
#nullable disable

using System.Reflection;
using JetBrains.Application.Settings;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Web.Options
{
  [SettingsKey(typeof(Missing), typeof(Strings), "IisExpressSettingsSettingDescription")]
  public class IisExpressSettings
  {
    /// <summary>
    /// The IIS Express roots default to the standard x86 and native Program Files folders.
    /// </summary>
    [SettingsEntry(@"C:\Program Files (x86)\IIS Express", typeof(Strings), "IISExpressRootPathBitSettingDescription")] public string IisExpress32BitPath;
    [SettingsEntry(@"C:\Program Files\IIS Express", typeof(Strings), "IISExpressRootPathBitSettingDescription")] public string IisExpress64BitPath;
    /// <summary>
    /// A null default leaves the module paths unset until a user provides them.
    /// </summary>
    [SettingsEntry(null, typeof(Strings), "ASPNETCoreModuleDLLPathBitSettingDescription")] public string AspNetCoreModule32BitPath;
    [SettingsEntry(null, typeof(Strings), "ASPNETCoreModuleDLLPathBitSettingDescription")] public string AspNetCoreModule64BitPath;
  }
}
