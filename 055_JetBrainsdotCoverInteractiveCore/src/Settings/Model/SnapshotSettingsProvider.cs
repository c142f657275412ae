/*
 * Gives live properties over the application-wide settings to the components of a snapshot's
 * presentation. The store is bound once, for the provider's lifetime, and each property follows
 * its entry for the lifetime the caller passes.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.dotCover.Interactive.Core.Settings.Model.Interface;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation;
using JetBrains.Lifetimes;

namespace JetBrains.dotCover.Interactive.Core.Settings.Model
{
  /// <summary>
  /// The settings of a snapshot's presentation, kept in the application-wide settings.
  /// </summary>
  [SnapshotPresentationComponent(Instantiation.DemandAnyThreadSafe)]
  public class SnapshotSettingsProvider : ISnapshotSettingsProvider
  {
    private readonly IContextBoundSettingsStoreLive myStore;

    public SnapshotSettingsProvider(Lifetime lifetime, ISettingsStore settingsStore)
    {
      myStore = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
    }

    /// <summary>
    /// Each call makes a new property. The key type TKey picks the settings class that the entry
    /// belongs to.
    /// </summary>
    public IProperty<TValue> GetValueProperty<TKey, TValue>(Lifetime lifetime, Expression<Func<TKey, TValue>> entry) =>
      myStore.GetValueProperty(lifetime, entry);
  }
}
