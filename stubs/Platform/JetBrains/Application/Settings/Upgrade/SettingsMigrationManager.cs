// Stand-in for the vendor platform's SettingsMigrationManager: the keys of a settings layer's
// metadata that the migration of old settings reads.
namespace JetBrains.Application.Settings.Upgrade
{
  public static class SettingsMigrationManager
  {
    public const string DisableMigration = "DisableMigration";
  }
}
