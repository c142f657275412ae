// Stand-in for the vendor platform's ISettingsStore: the settings of the application.
using System;

namespace JetBrains.Application.Settings
{
  public interface ISettingsStore
  {
    IContextBoundSettingsStore BindToContextTransient(ContextRange range);
    SettingsSchema Schema { get; }

    IContextBoundSettingsStore BindToContextTransient(ContextRange range, BindToContextFlags flags);

    /// <summary>The settings layers that the components provide.</summary>
    SettingsStoreMountPoints MountPoints { get; }

    /// <summary>A store that reads and writes the given layers only (the first one holding a value is read, the first one is written).</summary>
    IContextBoundSettingsStore BindToMountPointsTransient(JetBrains.Application.Settings.Implementation.ImmutableContextBoundMountPoints mountPoints);

    JetBrains.Application.Settings.Implementation.SettingsStoreNestedTransaction CreateNestedTransaction(JetBrains.Lifetimes.Lifetime lifetime, string name);

    /// <summary>Calls the action after each change of an entry of the key, while the lifetime lasts.</summary>
    void AdviseChange(JetBrains.Lifetimes.Lifetime lifetime, SettingsKey key, Action action);
  }
}
