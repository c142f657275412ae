// Stand-in for the vendor platform's PencilsManager: registers the highlighting filters of the
// features (and those added later) with the solution's store.
using System.Collections.Generic;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Pencils.Filters;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Pencils
{
  public class PencilsManager
  {
    private readonly PencilsStore myStore;

    public PencilsManager(Lifetime lifetime, ISolution solution, PencilsStore store, ISettingsStore settingsStore, IShellLocks shellLocks,
      IEnumerable<IPencilsFiltersProvider> pencilsFiltersProviders, HighlightingSettingsManager highlightingSettingsManager)
    {
      myStore = store;
      foreach (var provider in pencilsFiltersProviders)
      foreach (var filter in provider.GetFilters())
        AddFilter(filter);
    }

    public virtual bool IsRider => false;

    public void AddFilter(IPencilsFilter filter) => myStore.AddFilter(filter);
  }
}
