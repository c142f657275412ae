/*
 * Connects the backend pencils store and manager to the protocol pencils model of the current
 * solution. Storage kind flows both ways, commands from the client go to the store, and the
 * configuration and filter list are mirrored outward. Filters declared by the frontend are
 * registered with the manager. Every subscription is tied to the component lifetime, and
 * IsInitialized is set only after all wiring is done.
 */
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Pencils;
using JetBrains.MelbeTra.Feature.Services.Pencils.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using Severity = JetBrains.MelbeTra.Feature.Services.Daemon.Severity;

namespace JetBrains.Rider.Backend.Features.Pencils
{
  [SolutionComponent]
  public class RiderPencilsHost
  {
    private readonly Lifetime myLifetime;

    public PencilsModel Model { get; }

    public RiderPencilsHost(Lifetime lifetime,
      PencilsManager manager,
      PencilsStore store,
      SolutionModel solutionModel)
    {
      Model = solutionModel.GetCurrentSolution().GetPencilsModel();
      // Must be assigned before ToProtocolModel and ConvertToFilterModel run, since their
      // subscriptions use this lifetime.
      myLifetime = lifetime;

      // These two flows together keep store and model storage in sync: Application maps to
      // Application, and any other value maps to Solution.
      store.StorageType.FlowIntoRd(lifetime, t => t == PencilsStorage.Application ? StorageType.Application : StorageType.Solution, Model.Storage);
      Model.Storage.FlowIntoRd(lifetime, t => t == StorageType.Application ? PencilsStorage.Application : PencilsStorage.Solution, store.StorageType);
      Model.ShareWithTeam.Advise(lifetime, _ => store.ShareWithTeam());
      Model.LoadTeamShared.Advise(lifetime, _ => store.LoadTeamShared());

      var configuration = store.ActualConfiguration;
      Model.Configuration.Value = ToProtocolModel(configuration);
      Model.BackendFilters.Value = store.Filters.Select(t => ConvertToFilterModel(t.Value)).ToArray();

      // Only filters whose ids the store does not already hold are added, so repeated frontend
      // filters are not registered twice.
      Model.FrontendFilters.Change.Advise(lifetime, filters =>
      {
        foreach (var filter in filters)
        {
          if (!store.Filters.ContainsKey(filter.FilterId))
          {
            manager.AddFilter(new ProtocolPencilsFilter(filter.FilterId, filter.GroupId, filter.DisplayName, filter.Description, filter.IsVisible, filter.DefaultEnabled, filter.Kind));
          }
        }
      });

      Model.UpdateSeverity.Advise(lifetime, s =>
      {
        // Severity arrives as an enum name; strings that do not parse are ignored.
        if (Enum.TryParse(s, out Severity severity))
        {
          store.SetMinimalSeverityValue(severity);
        }
      });

      Model.UpdateFilterState.Advise(lifetime, fs =>
      {
        // The id must already exist in the store's filters for the lookup to succeed.
        store.SetFilterValue(store.Filters[fs.Id], fs.Value);
      });
      // Set last so the client sees initialization only after configuration, filters and handlers
      // are in place.
      Model.IsInitialized.Value = true;
    }

    private JetBrains.Rider.Model.PencilsConfiguration ToProtocolModel(JetBrains.MelbeTra.Feature.Services.Pencils.PencilsConfiguration configuration)
    {
      var protocolModel = new JetBrains.Rider.Model.PencilsConfiguration();

      // Severity is sent as its enum name, matching the parsing in UpdateSeverity.
      configuration.SeverityValue.Advise(myLifetime, severity =>
      {
        protocolModel.SeverityValue.Value = Enum.GetName(typeof(Severity), severity);
      });
      configuration.FiltersEnabled.Advise(myLifetime, mapEvent =>
      {
        protocolModel.FiltersEnabled[mapEvent.Key] = mapEvent.NewValue;
      });
      // Paired with the subscription above, this keeps enabled-filter flags in sync in both
      // directions.
      protocolModel.FiltersEnabled.Change.Advise(myLifetime, mapEvent =>
      {
        configuration.FiltersEnabled[mapEvent.Key] = mapEvent.NewValue;
      });

      return protocolModel;
    }

    private JetBrains.Rider.Model.PencilsFilter ConvertToFilterModel(IPencilsFilter pencilsFilter)
    {
      var filter = new JetBrains.Rider.Model.PencilsFilter(pencilsFilter.Id, pencilsFilter.DisplayName, pencilsFilter.Description,
        pencilsFilter.DefaultEnabled, pencilsFilter.Kind, pencilsFilter.GroupId);

      // Visibility is observed for the host lifetime, so later visibility changes reach the
      // protocol filter.
      pencilsFilter.IsVisible.Advise(myLifetime, t =>
      {
        filter.IsVisible.Value = t;
      });

      return filter;
    }
  }

  [SolutionComponent]
  public class RiderPencilsManager : PencilsManager
  {
    public RiderPencilsManager(Lifetime lifetime, ISolution solution, PencilsStore storage,
      ISettingsStore settingsStore, IShellLocks shellLocks, IEnumerable<IPencilsFiltersProvider> pencilsFiltersProviders,
      HighlightingSettingsManager highlightingSettingsManager)
      : base(lifetime, solution, storage, settingsStore, shellLocks, pencilsFiltersProviders, highlightingSettingsManager)
    {
    }

    /// <summary>
    /// Marks the manager as running in Rider for behaviour in the base class that checks this flag.
    /// </summary>
    public override bool IsRider => true;
  }
}
