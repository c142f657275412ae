// Stand-in for the vendor platform's nested transaction of the settings store.
using JetBrains.Lifetimes;

namespace JetBrains.Application.Settings.Implementation
{
  public sealed class SettingsStoreNestedTransaction
  {
    public SettingsMountPointsTransaction MountingPointsTransaction { get; } = new SettingsMountPointsTransaction();

    public void CommitTransaction() => MountingPointsTransaction.Commit();
  }
}
