// Stand-in for the vendor platform's RiderBackSettingsSynchronizer: sends the backend's settings to
// the IDE's settings model. When the solution opens, the settings of every key are sent; then each
// key that a derived class advises on is sent again, on the main thread, on each change of it.
using System;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Settings.IdeaSettingsInterop
{
  public abstract class RiderBackSettingsSynchronizer
  {
    protected RiderBackSettingsSynchronizer(Lifetime lifetime, ISolution solution, ISettingsStore settingsStore, SettingsModel settingsModel,
      ISettingsOptimization settingsOptimization, IThreading threading)
    {
      var boundSettingsStoreLive = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      SyncExtraSettings(settingsModel, boundSettingsStoreLive, settingsOptimization);
      AdviseOnExtraSettings(lifetime, settingsStore, boundSettingsStoreLive, threading, settingsOptimization, settingsModel);
    }

    protected abstract void AdviseOnExtraSettings(Lifetime lifetime, ISettingsStore settingsStore, IContextBoundSettingsStoreLive boundSettingsStoreLive,
      IThreading threading, ISettingsOptimization settingsOptimization, SettingsModel settingsModel);

    protected abstract void SyncExtraSettings(SettingsModel settingsModel, IContextBoundSettingsStoreLive mapDelegate, ISettingsOptimization settingsOptimization);

    /// <summary>The settings of the key are sent by the routine on each change of the key, while the lifetime lasts.</summary>
    protected void AdviseOn<TKey>(Lifetime lifetime, ISettingsStore settingsStore, IContextBoundSettingsStoreLive boundSettingsStoreLive, IThreading threading,
      ISettingsOptimization settingsOptimization, SettingsModel settingsModel, Action<SettingsModel, IContextBoundSettingsStoreLive> sync)
    {
      settingsStore.AdviseChange(lifetime, settingsStore.Schema.GetKey<TKey>(), () =>
        threading.ExecuteOrQueue(lifetime, "Sync " + typeof(TKey).Name, () => sync(settingsModel, boundSettingsStoreLive)));
    }
  }
}
