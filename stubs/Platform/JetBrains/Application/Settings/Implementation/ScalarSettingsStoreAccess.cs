// Stand-in for the vendor platform's ScalarSettingsStoreAccess: indexed keys of a settings storage
// layer, read and written by their indices.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Application.Settings.Implementation
{
  public static class ScalarSettingsStoreAccess
  {
    public static bool IsIndexedKeyDefined(ISettingsStorageMountPoint mountPoint, SettingsIndexedKey key, IDictionary<SettingsKey, object> indices,
      object context, ILogger logger) => mountPoint.IsIndexedKeyDefined(key, indices);

    public static void CreateIndexedKey(ISettingsStorageMountPoint mountPoint, SettingsIndexedKey key, IDictionary<SettingsKey, object> indices,
      object context, ILogger logger) => mountPoint.CreateIndexedKey(key, indices);
  }
}
