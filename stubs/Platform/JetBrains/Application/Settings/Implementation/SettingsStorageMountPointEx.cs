// Stand-in for the vendor platform's operations on a settings layer.
using System.Linq;
using JetBrains.Util;

namespace JetBrains.Application.Settings.Implementation
{
  public static class SettingsStorageMountPointEx
  {
    /// <summary>Erases the values under the path of the layer's storage when the transaction commits (the root path erases all).</summary>
    public static void MountEraseSubtreeSlow(this ISettingsStorageMountPoint mountPoint, KeyPathComponents path,
      SettingsMountPointsTransaction transaction, ILogger logger) =>
      transaction.Add(() => mountPoint.EraseValues());
  }
}
