// Stand-in for the vendor platform's ISettingsStore: the settings of the application.
using System;

namespace JetBrains.Application.Settings
{
  public interface ISettingsStore
  {
    IContextBoundSettingsStore BindToContextTransient(ContextRange range);
    SettingsSchema Schema { get; }

    /// <summary>Calls the action after each change of an entry of the key, while the lifetime lasts.</summary>
    void AdviseChange(JetBrains.Lifetimes.Lifetime lifetime, SettingsKey key, Action action);
  }
}
