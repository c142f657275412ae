// Stand-in for the vendor platform's changes of one indexed key class in a change of a live settings
// file: the keys it added, changed and removed.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.Settings
{
  public sealed class IndexedKeysChanges
  {
    public IndexedKeysChanges(IReadOnlyList<SettingsStoreChangeArgs.SettingsKeyInstance> added, IReadOnlyList<SettingsStoreChangeArgs.SettingsKeyInstance> changed,
      IReadOnlyList<SettingsStoreChangeArgs.SettingsKeyInstance> removed)
    {
      Added = added;
      Changed = changed;
      Removed = removed;
    }

    public IReadOnlyList<SettingsStoreChangeArgs.SettingsKeyInstance> Added { get; }
    public IReadOnlyList<SettingsStoreChangeArgs.SettingsKeyInstance> Changed { get; }
    public IReadOnlyList<SettingsStoreChangeArgs.SettingsKeyInstance> Removed { get; }

    public bool IsEmpty() => !Added.Any() && !Changed.Any() && !Removed.Any();
  }
}
