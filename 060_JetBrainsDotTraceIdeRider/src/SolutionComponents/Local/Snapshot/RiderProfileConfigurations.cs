/*
 * Publishes the stored profiling configurations to the Rider protocol model and runs the dialog
 * that edits them. The constructor filters the store's entries by OS and profiling action, and for
 * the run list also by the current runtime, then binds each filtered list to the host. It also
 * keeps the host's active configuration ids in step with the store's per-runtime selected maps, in
 * both directions. When the host shows an edit dialog, BuildDialog loads the entries into a local
 * list bound to that dialog. Add, clone, remove and move requests change both that list and a
 * store transaction, and the transaction is committed only on save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.DotTrace.Ide.Rider.ProfilingConfigurations;
using JetBrains.DotTrace.Ide.Rider.ShellComponents;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Profiler.Configurations;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.Snapshot
{
  [SolutionComponent]
  public class RiderProfileConfigurationManagerDependenciesProvider
  {
    /// <summary>
    /// The constructor's single call is this component's whole effect: it registers the host with
    /// the session launcher for this solution's lifetime.
    /// </summary>
    public RiderProfileConfigurationManagerDependenciesProvider(Lifetime lifetime, RiderActiveProfileConfiguration sessionLauncher, RiderDotTraceHost host)
    {
      sessionLauncher.RegisterSolutionDependencies(lifetime, host);
    }
  }
}

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.ProfilingConfigurations
{
  [SolutionComponent]
  public class RiderProfileConfigurations
  {
    [NotNull] private readonly ILogger myLogger = Logging.Logger.GetLogger<RiderProfileConfigurations>();
    [NotNull] private readonly IconHostBase myIconHost;
    [NotNull] private readonly IComponentContainer myContainer;

    public RiderProfileConfigurations(
      Lifetime lifetime, RiderDotTraceHost riderHost,
      IconHostBase iconHost, ConfigurationStoreManager storeManager,
      IComponentContainer container)
    {
      using (myLogger.StopwatchCookie("ctor"))
      {
        myIconHost = iconHost;
        myContainer = container;

        var host = riderHost.RdHost;
        // Wraps the protocol's run-configuration runtime as a data provider, so the run list below
        // can be recomputed when it changes.
        var runTimeProvider = host.RunConfigurationRuntime.ToDataProvider(lifetime);

        // The run list is rebuilt whenever either the stored configurations or the runtime
        // changes. The attach and coverage lists below depend only on OS and action, so they
        // transform the store alone. Views are marked available because entries that fail the
        // filter are left out.
        storeManager.AllConfigurations.Combine(runTimeProvider, (all, runtime) => all.Where(entry =>
            Requests.AvailableInOsAndRuntimeAndAction(entry, Requests.Os(), runtime, ProfilingAction.RUN))
          .Select(entry => ToView(entry, true)).ToList()).BindToRd(lifetime, host.AllProfileConfigurations);

        storeManager.AllConfigurations.Transform(all => all.Where(entry => Requests.AvailableInOsAndAction(entry, 
          Requests.Os(), ProfilingAction.ATTACH)).Select(entry => ToView(entry, true)).ToList()).BindToRd(lifetime, host.AllAttachConfigurations);

        storeManager.AllConfigurations.Transform(all => all.Where(entry => Requests.AvailableInOsAndAction(entry,
          Requests.Os(), ProfilingAction.COLLECT_COVERAGE)).Select(entry => ToView(entry, true)).ToList()).BindToRd(lifetime, host.AllProfileTestsConfigurations);

        // Templates are assigned once here and are not bound, so later changes in what
        // AllTemplatesForOs returns are not pushed to the host.
        host.AllTemplates.Value = Requests.AllTemplatesForOs().Select(entry => entry.ToView(iconHost)).ToList();

        host.IsShowNativeProcessesCheckboxVisible.Value =
          Requests.RuntimeAvailableInOsAndAction(Runtime.Unmanaged, Requests.Os(), ProfilingAction.ATTACH);

        BindSelectedProfileConfiguration(lifetime, storeManager, runTimeProvider,  host);
        // Test configurations are always keyed by Runtime.Coverage, whereas the profile selection
        // is rebound for each runtime value.
        BindActivePropertyToSelectedMap(lifetime, host.ActiveProfileTestsConfiguration, storeManager.SelectedMapProfileTests, Runtime.Coverage);

        host.EditConfigurationsDialog.ViewNotNull(lifetime, (dialogLifetime, dialog) =>
        {
          // For actions other than RUN and COLLECT_COVERAGE nothing is preselected, and
          // BuildDialog falls back to the first available entry.
          var selectedConfigId = Maybe<ConfigurationId>.None;
          switch (dialog.ProfileAction)
          {
            case ProfilingAction.RUN:
              selectedConfigId = host.ActiveProfileConfiguration.Maybe;
              break;
            case ProfilingAction.COLLECT_COVERAGE:
              selectedConfigId = host.ActiveProfileTestsConfiguration.Maybe;
              break;
          }

          Func<ConfigurationEntry, bool> isAvailable =
            entry => Requests.AvailableInOsAndRuntimeAndAction(entry, Requests.Os(), dialog.Runtime, dialog.ProfileAction);
          // Coverage entries are judged by OS and action only, ignoring the dialog's runtime.
          if (dialog.ProfileAction == ProfilingAction.COLLECT_COVERAGE)
            isAvailable = entry => Requests.AvailableInOsAndAction(entry, Requests.Os(), dialog.ProfileAction);

          // Each dialog gets its own transaction under the dialog lifetime, so edits reach the
          // store only through its Save handler.
          BuildDialog(dialogLifetime, dialog, selectedConfigId, storeManager.CreateTransaction(dialogLifetime), isAvailable);
        });
      }
    }

    private static void BindSelectedProfileConfiguration(Lifetime lifetime, ConfigurationStoreManager storeManager, IDataProvider<Runtime> runtimeProvider, DotTraceHost host)
    {
      // Each runtime value arrives with its own lifetime lt, and the bindings for that runtime's
      // slot are made under it.
      runtimeProvider.Subscribe(lifetime, (lt, runtime) =>
      {
        BindActivePropertyToSelectedMap(lt, host.ActiveProfileConfiguration, storeManager.SelectedMapProfile, runtime);
      });
    }

    /// <summary>
    /// Two-way link: the host first receives the map's current id for this runtime. Later store
    /// updates overwrite the host value, and host changes are written back with Set for the same
    /// runtime key.
    /// </summary>
    private static void BindActivePropertyToSelectedMap(Lifetime lifetime, IViewableProperty<ConfigurationId> hostActiveConfiguration, SelectedConfigurations selectedMap, Runtime runtime)
    {
      var selectedConfigurationId = selectedMap.Get(runtime);
      hostActiveConfiguration.Value = selectedConfigurationId;

      selectedMap.Updated.Subscribe(lifetime, () =>
      {
        var selectedConfigId = selectedMap.Get(runtime);
        hostActiveConfiguration.Value = selectedConfigId;
      });

      hostActiveConfiguration.Advise(lifetime, newId =>
      {
        selectedMap.Set(runtime, newId);
      });
    }

    /// <summary>
    /// Unlike ToView, the name is a settable property here, so the dialog can later stream edits
    /// into it with FlowIntoRd.
    /// </summary>
    [Pure]
    private LiveConfigurationView ToLiveView(ConfigurationEntry entry, bool isAvailable) => new LiveConfigurationView(
      entry.ConfigurationId, myIconHost.Transform(Templates.FirstOrDefault(entry.TemplateId).IconId), isAvailable)
    {
      Name = {Value = entry.Name.Value}
    };

    [Pure]
    private ConfigurationView ToView(ConfigurationEntry entry, bool isAvailable) => new ConfigurationView(
      entry.ConfigurationId, entry.Name.Value, myIconHost.Transform(Templates.FirstOrDefault(entry.TemplateId).IconId),
      isAvailable);

    private void BuildDialog(Lifetime lifetime, EditConfigurationsDialog dialog, Maybe<ConfigurationId> preselectedId,
      ConfigurationStoreManager.Transaction storeInTransaction, Func<ConfigurationEntry, bool> isEntryAvailable)
    {
      // Working copy of the dialog's entries; BindToRdList mirrors each change into
      // dialog.Configurations, computing availability per entry as it is converted.
      var configurations = new ListEvents<ConfigurationEntry>(lifetime, "DialogConfigurations");
      configurations.BindToRdList(lifetime, dialog.Configurations, entry => ToLiveView(entry, isEntryAvailable.Invoke(entry)));
      // Entries not available on this OS are omitted entirely, while entries failing
      // isEntryAvailable are still shown but flagged unavailable.
      configurations.AddRange(
        storeInTransaction.AllConfigurations().Where(entry => Requests.AvailableInOs(entry, Requests.Os())));

      // Fallback order: the preselected id, then the first available view, then the first view of
      // any kind, then null for an empty list.
      if (preselectedId.HasValue)
        dialog.SelectedId.Value = preselectedId.Value;
      else
        dialog.SelectedId.Value = dialog.Configurations.FirstOrDefault(c => c.IsAvailable)?.Id ??
                                  dialog.Configurations.FirstOrDefault()?.Id;

      var selectedId = dialog.SelectedId;
      var selectedView = dialog.SelectedView;

      selectedId.View(lifetime, (viewLifetime, configId) =>
      {
        if (configId == null || configurations.IsEmpty())
        {
          selectedView.Value = null;
          return;
        }

        // ConfigurationEntry is a value type, so a missing id yields a default entry and the
        // editor shows the first entry instead; selectedId itself is left unchanged.
        var configuration = configurations.FirstOrDefault(c => c.ConfigurationId.Equals(configId));
        if (configuration.IsDefault())
          configuration = configurations.First();

        var templateType = Templates.FirstOrDefault(configuration.TemplateId).NodeType;
        var rootNode = Requests.FirstNodeOfType(templateType);

        // Relies on the RD list already mirroring configurations; First throws if no view carries
        // this id.
        var liveConfigView = dialog.Configurations.First(v => v.Id.Equals(configuration.ConfigurationId));
        // Name edits flow into the list view only while this selection's viewLifetime lasts.
        configuration.Name.FlowIntoRd(viewLifetime, liveConfigView.Name);

        var unavailableText = liveConfigView.IsAvailable
          ? null
          : UIBuilder.GetConfigurationUnavailableText(dialog.ProfileAction);
        selectedView.Value = UIBuilder.BuildEditorBeControl(viewLifetime, rootNode, configuration, unavailableText, myIconHost, myContainer);
      });


      // A new entry is appended to the end of the list, added to the transaction, and becomes the
      // selection.
      dialog.Add.Advise(lifetime, templateId =>
      {
        var newConfiguration = CreateConfiguration(templateId);
        storeInTransaction.AddConfiguration(newConfiguration.ConfigurationId, newConfiguration);
        AddToList(configurations, selectedId, newConfiguration, selectedView);
      });

      dialog.Clone.Advise(lifetime, configId =>
      {
        // The clone is inserted directly after its source, at index + 1.
        var index = configurations.IndexWhere(c => c.ConfigurationId.Equals(configId));
        var newConfiguration = CloneConfiguration(configurations[index]);

        storeInTransaction.AddConfiguration(newConfiguration.ConfigurationId, newConfiguration);
        AddToList(configurations, selectedId, newConfiguration, selectedView, index + 1);
      });

      dialog.Remove.Advise(lifetime, configId =>
      {
        storeInTransaction.RemoveConfiguration(configId);
        RemoveFromList(configurations, selectedId, configId);
      });

      dialog.Move.Advise(lifetime, args =>
      {
        // Offset is relative to the current position. An unknown id throws, but a move past either
        // end is silently ignored; for example, moving the first entry by -1 gives newIndex -1.
        var oldIndex = configurations.IndexWhere(e => e.ConfigurationId.Equals(args.Id));
        if (oldIndex < 0)
          throw new KeyNotFoundException();
        var newIndex = oldIndex + args.Offset;

        if (newIndex < 0 || newIndex >= configurations.Count)
          return;

        RdSwap(configurations, oldIndex, newIndex);
        // The selection follows the moved entry to its new index.
        selectedId.Value = configurations[newIndex].ConfigurationId;
      });

      // The whole list, in its current order, is passed to the transaction and committed.
      dialog.Save.Advise(lifetime, () => { storeInTransaction.UpdateAllAndCommit(configurations); });
    }

    /// <summary>
    /// Swaps through remove, set and insert. For example, swapping 0 and 2 in [A,B,C]: RemoveAt(2)
    /// gives [A,B], setting index 0 gives [C,B], and Insert(2,A) gives [C,B,A].
    /// </summary>
    private static void RdSwap<T>(ListEvents<T> list, int oldIndex, int newIndex)
    {
      if (oldIndex == newIndex)
        return;

      var minIndex = Math.Min(oldIndex, newIndex);
      var maxIndex = Math.Max(oldIndex, newIndex);
      var minItem = list[minIndex];
      var maxItem = list[maxIndex];
      list.RemoveAt(maxIndex);
      list[minIndex] = maxItem;
      list.Insert(maxIndex, minItem);
    }

    private static void RemoveFromList(ListEvents<ConfigurationEntry> configurations,
      IViewableProperty<ConfigurationId> selectedId, ConfigurationId configId)
    {
      var index = configurations.IndexWhere(e => e.ConfigurationId.Equals(configId));
      // The neighbour is picked before removal, because indices shift afterwards. In [A,B,C],
      // removing C selects B and removing A also selects B; removing the only entry clears the
      // selection.
      var newSelectedItem = configurations.Count == 1
        ? (ConfigurationEntry?) null
        : index == configurations.Count - 1
          ? configurations[index - 1]
          : configurations[index + 1];

      configurations.RemoveAt(index);
      selectedId.Value = newSelectedItem.HasValue ? newSelectedItem.Value.ConfigurationId : null;
    }

    private static void AddToList(ListEvents<ConfigurationEntry> dialogConfigurations,
      IViewableProperty<ConfigurationId> selectedId, ConfigurationEntry newConfiguration,
      IViewableProperty<BeControl> view, int? index = null)
    {
      // Without an index the entry is appended.
      index ??= dialogConfigurations.Count;

      dialogConfigurations.Insert(index.Value, newConfiguration);
      selectedId.Value = newConfiguration.ConfigurationId;

      // Focuses the first text box of whatever editor selectedView holds at this point, if any.
      view.Value?.Descendants<BeTextBox>().FirstOrDefault()?.Focus.Fire(Unit.Instance);
    }

    [Pure]
    private static ConfigurationEntry CloneConfiguration(ConfigurationEntry current)
    {
      // The clone keeps the template, name and a Clone() of the settings, under a fresh Guid so
      // its id does not collide with the source.
      var newId = Guid.NewGuid();
      return new ConfigurationEntry(
        current.TemplateId.Id, newId, current.Name.Value, current.Configuration.Clone());
    }

    [Pure]
    private static ConfigurationEntry CreateConfiguration(TemplateId templateId)
    {
      // New entries take the template's defaults under a fresh Guid.
      var id = Guid.NewGuid();
      return ConfigurationsStore.CreateConfigurationFromTemplate(Templates.First(templateId), id);
    }
  }
}
