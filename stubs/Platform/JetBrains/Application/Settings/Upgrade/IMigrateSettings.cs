// Stand-in for the vendor platform's IMigrateSettings: moves settings stored under an old key or
// entries into the current ones; the platform asks which keys and entries it reads and runs
// Migrate on a store that holds them.
using System.Collections.Generic;

namespace JetBrains.Application.Settings.Upgrade
{
  public interface IMigrateSettings
  {
    IEnumerable<SettingsEntry> GetEntriesToMigrate(ISettingsSchema schema);
    IEnumerable<SettingsKey> GetKeysToMigrate(ISettingsSchema schema);
    void Migrate(IContextBoundSettingsStoreImplementation store);
  }
}
