/*
 * Copies two values from the old symbol-servers settings key into Rider's own keys during settings
 * migration. GetKeysToMigrate names SymbolServersSettingsKey as the only source key. Migrate then
 * reads its boolean entry and its server list string and writes them to the matching Rider keys
 * with UpgradeValue.
 */
using System.Collections.Generic;
using JetBrains.Application.Configuration.Upgrade;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Upgrade;

namespace JetBrains.Rider.Backend.Features.Debugger.Settings.Migration
{
  [MigrateSettings]
  public class RiderSymbolServersSettingsUpgrade : IMigrateSettings
  {
    public IEnumerable<SettingsEntry> GetEntriesToMigrate(ISettingsSchema schema)
    {
      return null;
    }

    public IEnumerable<SettingsKey> GetKeysToMigrate(ISettingsSchema schema)
    {
      yield return schema.GetKey<SymbolServersSettingsKey>();
    }

    /// <summary>
    /// Each value is read from the old key first and then written with UpgradeValue to the same
    /// store.
    /// </summary>
    public void Migrate(IContextBoundSettingsStoreImplementation store)
    {
      var restoreDecompileSetting = store.GetValue<SymbolServersSettingsKey, bool>(key => key.RestoreDecompileSetting);
      store.UpgradeValue<RiderRestoreDecompileSettingsKey, bool>(key => key.RestoreDecompileSetting, restoreDecompileSetting);

      var serverList = store.GetValue<SymbolServersSettingsKey, string>(key => key.ServerListValue);
      store.UpgradeValue<RiderSymbolServersSettingsKey, string>(key => key.SymbolServers, serverList);
    }
  }
}
