// Stand-in for the vendor platform's settings upgrade helpers: a migration writes the value it read
// under an old entry to the current one.
using System;
using System.Linq.Expressions;

namespace JetBrains.Application.Settings.Upgrade
{
  public static class SettingsUpgradeEx
  {
    public static void UpgradeValue<TKey, TValue>(this IContextBoundSettingsStoreImplementation store, Expression<Func<TKey, TValue>> entry, TValue value) =>
      store.SetValue(entry, value);
  }
}
