// Stand-in for the vendor platform's SettingsStoreChangeArgs: the entries that one change of the
// settings store touched.
using System.Collections.Generic;

namespace JetBrains.Application.Settings
{
  public sealed class SettingsStoreChangeArgs
  {
    public SettingsStoreChangeArgs(IReadOnlyCollection<SettingsEntry> changedEntries) { ChangedEntries = changedEntries; }
    public IReadOnlyCollection<SettingsEntry> ChangedEntries { get; }

    /// <summary>The keys of a live settings file that the change added, changed or removed.</summary>
    public SettingsStoreChangeArgs(IReadOnlyCollection<SettingsEntry> changedEntries, IReadOnlyCollection<SettingsKeyInstance> keyInstances) : this(changedEntries) { KeyInstances = keyInstances; }
    public IReadOnlyCollection<SettingsKeyInstance> KeyInstances { get; } = System.Array.Empty<SettingsKeyInstance>();

    public enum KeyChangeKind { Added, Changed, Removed }

    public sealed class SettingsKeyInstance
    {
      private readonly object myIndex;
      public SettingsKeyInstance(KeyChangeKind kind, string keyName, object index, IReadOnlyCollection<SettingsEntryInstance> entries) { Kind = kind; KeyName = keyName; myIndex = index; Entries = entries; }
      public KeyChangeKind Kind { get; }
      public string KeyName { get; }
      public IReadOnlyCollection<SettingsEntryInstance> Entries { get; }
      public object TryGetIndexValue() => myIndex;
    }

    public sealed class SettingsEntryInstance
    {
      public SettingsEntryInstance(SettingsScalarEntry settingsEntry) { SettingsEntry = settingsEntry; }
      public SettingsScalarEntry SettingsEntry { get; }
    }
  }
}
