// Stand-in for the vendor platform's SettingsStoreChangeArgs: the entries that one change of the
// settings store touched.
using System.Collections.Generic;

namespace JetBrains.Application.Settings
{
  public sealed class SettingsStoreChangeArgs
  {
    public SettingsStoreChangeArgs(IReadOnlyCollection<SettingsEntry> changedEntries) { ChangedEntries = changedEntries; }
    public IReadOnlyCollection<SettingsEntry> ChangedEntries { get; }
  }
}
