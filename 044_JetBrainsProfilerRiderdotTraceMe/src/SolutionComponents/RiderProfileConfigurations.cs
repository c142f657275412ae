/*
 * Publishes profiling configurations from the configuration store to the Rider frontend model and
 * runs the edit-configurations dialog. The constructor turns the store's configuration list into
 * filtered view lists for each runtime and action. It also keeps the active configuration for each
 * runtime in step between the store and the model, in both directions. Each time the model shows a
 * dialog, BuildDialog fills a local list with entries, mirrors that list into the dialog, and
 * handles the Add, Clone, Remove, Move and Save commands. Edits go into a store transaction tied
 * to the dialog's lifetime, and only Save commits them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Profiler.Configurations;
using JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ProfilingConfigurations;
using JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ShellComponents;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin.SolutionComponents
{
  [SolutionComponent]
  public class RiderProfileConfigurations
  {
    private readonly IconHostBase myIconHost;
    private readonly IComponentContainer myContainer;
    private readonly ILogger myLogger = Logger.GetLogger<RiderProfileConfigurations>();

    public RiderProfileConfigurations(Lifetime lifetime, RiderDotProfilingConfigurationsHost riderHost, IconHostBase iconHost,
      ConfigurationStoreManager storeManager, IComponentContainer container)
    {
      using (myLogger.StopwatchCookie("ctor"))
      {
        myIconHost = iconHost;
        myContainer = container;
        var host = riderHost.RdHost;
        // Every Runtime value except Managed; only these get per-runtime profile lists and active
        // selections, while Managed is used separately as the key for the profile-tests selection.
        var runtimes = ((Runtime[]) Enum.GetValues(typeof(Runtime))).Except(new[] { Runtime.Managed }).ToArray();

        foreach (var runtime in runtimes)
        {
          // Each time the store's list changes, this recomputes the entries that are available for
          // this runtime on the current OS for Profile and writes them under this runtime's key.
          // Each foreach iteration has its own runtime variable, so each subscription writes only
          // its own key.
          storeManager.AllConfigurations.Transform(all => all.Where(entry => entry.AvailableInOsAndRuntimeAndAction(Requests.Os(), runtime, ProfilingAction.Profile))
            .Select(entry => ToView(entry, isAvailable: true)).ToList()).Subscribe(lifetime,
            allForRuntime =>
            {
              host.RuntimeToAllProfileConfigurations[runtime] = allForRuntime;
            });
        }

        // Attach lists ignore the runtime and filter only by OS and action.
        storeManager.AllConfigurations
          .Transform(all => all
            .Where(entry => entry.AvailableInOsAndAction(Requests.Os(), ProfilingAction.Attach))
            .Select(entry => ToView(entry, isAvailable: true)).ToList())
          .BindToRd(lifetime, host.AllAttachConfigurations);

        // Same attach filter, narrowed to entries whose template the store treats as a memory
        // attach template.
        storeManager.AllConfigurations
          .Transform(all => all
            .Where(entry => entry.AvailableInOsAndAction(Requests.Os(), ProfilingAction.Attach)
                            && ConfigurationsStore.IsMemoryAttachTemplate(entry.TemplateId.Id))
            .Select(entry => ToView(entry, isAvailable: true)).ToList())
          .BindToRd(lifetime, host.AllMemoryAttachConfigurations);

        storeManager.AllConfigurations
          .Transform(all => all.Where(entry => entry.AvailableInOsAndAction(Requests.Os(), ProfilingAction.ProfileTests))
            .Select(entry => ToView(entry, isAvailable: true)).ToList())
          .BindToRd(lifetime, host.AllProfileTestsConfigurations);

        // Templates are set once here, not subscribed, so the model keeps this snapshot.
        host.AllTemplates.Value = Requests.AllTemplatesForOs()
          .Select(entry => entry.ToView(iconHost)).ToList();
        host.IsShowNativeProcessesCheckboxVisible.Value = Requests.RuntimeAvailableInOsAndAction(Runtime.Native, Requests.Os(), ProfilingAction.Attach);

        foreach (var runtime in runtimes)
        {
          // This is a two-way sync: it sets the initial value, then store updates push to the
          // model and model edits for this runtime write back to the store.
          var selectedId = storeManager.SelectedMapProfile.Get(runtime);
          host.RuntimeToActiveProfileConfiguration[runtime] = new NullableConfigurationId(selectedId);
          storeManager.SelectedMapProfile.Updated.Subscribe(lifetime, () =>
          {
            var configId = storeManager.SelectedMapProfile.Get(runtime);
            host.RuntimeToActiveProfileConfiguration[runtime] = new NullableConfigurationId(configId);
          });
          host.RuntimeToActiveProfileConfiguration.Advise(lifetime, mapEvent =>
          {
            // Every loop iteration advises the same map, so each handler must ignore events for
            // other runtimes.
            if (mapEvent.Key != runtime) return;
            // A null wrapper or a null id inside it both write null, clearing the selection for
            // this runtime.
            storeManager.SelectedMapProfile.Set(runtime, mapEvent.NewValue?.Value);
          });
        }

        BindActivePropertyToSelectedMap(lifetime, host.ActiveProfileTestsConfiguration, storeManager.SelectedMapProfileTests, Runtime.Managed);

        // ViewNotNull runs this for each non-null dialog with a lifetime that ends when the dialog
        // is replaced or cleared, which also ends the transaction created below.
        host.EditConfigurationsDialog.ViewNotNull(lifetime, (dialogLifetime, dialog) =>
        {
          // Preselection order: the dialog's explicit id first, then the active configuration for
          // the dialog's runtime (Profile) or the active tests configuration (ProfileTests). Any
          // other action leaves None, so BuildDialog picks a default.
          var preselectedId = Maybe<ConfigurationId>.None;
          if (dialog.PreselectedId != null)
          {
            preselectedId = new Maybe<ConfigurationId>(dialog.PreselectedId);
          }
          else
          {
            switch (dialog.ProfileAction)
            {
              case ProfilingAction.Profile:
                if (dialog.Runtime.HasValue && host.RuntimeToActiveProfileConfiguration.TryGetValue(dialog.Runtime.Value, out var activeConfigurationId) && activeConfigurationId.Value != null)
                  preselectedId = new Maybe<ConfigurationId>(activeConfigurationId.Value);
                break;

              case ProfilingAction.ProfileTests:
                preselectedId = host.ActiveProfileTestsConfiguration.Maybe;
                break;
            }
          }

          // With no executor filter every entry passes. Otherwise the entry's profile type must
          // equal the filter, and an entry without Info yields null and fails a set filter.
          var availableInExecutor = !(dialog.ExecutorFilter is {}) 
            ? new Func<ConfigurationEntry, bool>(_ => true) 
            : new Func<ConfigurationEntry, bool>(entry =>
              {
                var executorType = entry.Configuration.Info?.GetProfileType();
                return executorType == dialog.ExecutorFilter;
              });

          Func<ConfigurationEntry, bool> isEntryAvailable = entry => 
            Requests.AvailableInOsAndRuntimeAndAction(entry, Requests.Os(), dialog.Runtime, dialog.ProfileAction) 
            && availableInExecutor(entry);

          // Test profiling does not depend on a runtime, so the runtime check is dropped for
          // ProfileTests.
          if (dialog.ProfileAction == ProfilingAction.ProfileTests)
            isEntryAvailable = entry => 
              Requests.AvailableInOsAndAction(entry, Requests.Os(), dialog.ProfileAction) 
              && availableInExecutor(entry);

          // isEntryAvailable only marks rows as available or not. BuildDialog still lists every
          // entry usable on this OS.
          BuildDialog(dialogLifetime, dialog, preselectedId, storeManager.CreateTransaction(dialogLifetime), isEntryAvailable);
        });
      }
    }

    /// <summary>
    /// Does the same two-way sync as the per-runtime loop, but for a single property keyed by one
    /// runtime.
    /// </summary>
    private static void BindActivePropertyToSelectedMap(Lifetime lifetime, IViewableProperty<ConfigurationId> hostActiveConfiguration,
      [NotNull] SelectedConfigurations selectedMap, Runtime runtime)
    {
      var selectedId = selectedMap.Get(runtime);
      hostActiveConfiguration.Value = selectedId;
      selectedMap.Updated.Subscribe(lifetime, () =>
      {
        var configId = selectedMap.Get(runtime);
        hostActiveConfiguration.Value = configId;
      });

      hostActiveConfiguration.Advise(lifetime,
        newId =>
        {
          selectedMap.Set(runtime, newId);
        });
    }

    /// <summary>
    /// Builds the dialog row; its Name is a property so editor renames can flow into it. Asserts
    /// Info is present and takes the icon from the first template id.
    /// </summary>
    private LiveConfigurationView ToLiveView(ConfigurationEntry entry, bool isAvailable)
    {
      Assertion.Assert(entry.Configuration.Info != null, "entry.Configuration.Info != null");
      return new LiveConfigurationView(
        entry.ConfigurationId,
        entry.Configuration.Info.GetProfileType(),
        myIconHost.Transform(entry.TemplateId.FirstOrDefault().IconId),
        isAvailable)
      {
        Name = {Value = entry.Name.Value}
      };
    }

    /// <summary>
    /// Builds a plain snapshot view for the model's lists, with the name copied once.
    /// </summary>
    private ConfigurationView ToView(ConfigurationEntry entry, bool isAvailable)
    {
      Assertion.Assert(entry.Configuration.Info != null, "entry.Configuration.Info != null");
      return new ConfigurationView(
        entry.ConfigurationId,
        entry.Name.Value,
        entry.Configuration.Info.GetProfileType(),
        myIconHost.Transform(entry.TemplateId.FirstOrDefault().IconId),
        isAvailable);
    }

    private void BuildDialog(Lifetime lifetime, EditConfigurationsDialog dialog, Maybe<ConfigurationId> preselectedId,
      ConfigurationStoreManager.Transaction storeInTransaction, [NotNull] Func<ConfigurationEntry, bool> isEntryAvailable)
    {
      var configurations = new ListEvents<ConfigurationEntry>(lifetime, "DialogConfigurations");

      // Binding comes before AddRange so the added entries are mirrored into
      // dialog.Configurations, which the default selection below reads.
      configurations.BindToRdList(lifetime, dialog.Configurations, entry => ToLiveView(entry, isAvailable: isEntryAvailable(entry)));
      var availableConfigurations = from entry in storeInTransaction.AllConfigurations()
        where entry.AvailableInOs(Requests.Os())
        select entry;
      configurations.AddRange(availableConfigurations);

      if (preselectedId.HasValue)
      {
        dialog.SelectedId.Value = preselectedId.Value;
      }
      else
      {
        // For example, with rows [A unavailable, B available] this picks B; if none are available
        // it picks A; with no rows it sets null.
        dialog.SelectedId.Value = dialog.Configurations.FirstOrDefault(c => c.IsAvailable)?.Id ?? dialog.Configurations.FirstOrDefault()?.Id;
      }

      var selectedId = dialog.SelectedId;
      var selectedView = dialog.SelectedView;
      // Each new selected id gets its own viewLifetime, which ends on the next change and so stops
      // the previous editor's name flow.
      selectedId.View(lifetime, (viewLifetime, configId) =>
      {
        if (configId == null || configurations.IsEmpty())
        {
          selectedView.Value = null;
          return;
        }

        var configuration = configurations.FirstOrDefault(c => c.ConfigurationId.Equals(configId));
        // For an id not in the list, the editor falls back to the first entry while SelectedId
        // keeps the unmatched id.
        if (configuration.IsDefault())
        {
          configuration = configurations.First();
        }

        var node = configuration.TemplateId.FirstOrDefault().NodeType.FirstNodeOfType();
        var currentConfiguration = dialog.Configurations.First(v => v.Id.Equals(configuration.ConfigurationId));
        // Pushes name edits from the entry into its row so the list shows renames as they are
        // typed.
        configuration.Name.FlowIntoRd(viewLifetime, currentConfiguration.Name);
        var unavailableExplanation = currentConfiguration.IsAvailable ? null : 
          UIBuilder.GetConfigurationUnavailableText(dialog.ProfileAction);
        selectedView.Value = UIBuilder.BuildEditorBeControl(viewLifetime, node, dialog.ProfileAction, configuration, 
          unavailableExplanation, myIconHost, myContainer);
      });

      // A new entry from the chosen template is added to the transaction, appended to the list and
      // selected.
      dialog.Add.Advise(lifetime, templateId =>
      {
        var configEntry = CreateConfiguration(templateId);
        storeInTransaction.AddConfiguration(configEntry.ConfigurationId, configEntry);
        AddToList(configurations, selectedId, configEntry, selectedView);
      });

      dialog.Clone.Advise(lifetime, configId =>
      {
        // The clone is inserted directly after its source.
        var index = configurations.IndexWhere(c => c.ConfigurationId.Equals(configId));
        var current = configurations[index];
        var newConfigurationEntry = CloneConfiguration(current);

        storeInTransaction.AddConfiguration(newConfigurationEntry.ConfigurationId, newConfigurationEntry);
        AddToList(configurations, selectedId, newConfigurationEntry, selectedView, index + 1);
      });

      dialog.Remove.Advise(lifetime, configId =>
      {
        storeInTransaction.RemoveConfiguration(configId);
        RemoveFromList(configurations, selectedId, configId);
      });

      dialog.Move.Advise(lifetime, args =>
      {
        var indexToMove = configurations.IndexWhere(e => e.ConfigurationId.Equals(args.Id));
        if (indexToMove < 0)
          throw new KeyNotFoundException();
        // For example, index 2 with offset -1 gives destination 1. A destination outside the list
        // is ignored without any change.
        var destinationIndex = indexToMove + args.Offset;

        if (destinationIndex < 0 || destinationIndex >= configurations.Count)
          return;

        RdSwap(configurations, indexToMove, destinationIndex);
        // Reselecting the moved entry keeps the editor on it at its new position.
        selectedId.Value = configurations[destinationIndex].ConfigurationId;
      });

      // Commits the whole list, in the dialog's order, through the transaction.
      dialog.Save.Advise(lifetime, () => { storeInTransaction.UpdateAllAndCommit(configurations); });
    }

    /// <summary>
    /// Swaps two items using remove, set and insert. Example for [A,B,C] with 0 and 2: remove index
    /// 2 gives [A,B], set [0]=C gives [C,B], insert A at 2 gives [C,B,A]. For adjacent [A,B] it
    /// gives [B,A].
    /// </summary>
    private static void RdSwap<T>([NotNull] ListEvents<T> list, int oldIndex, int newIndex)
    {
      if (oldIndex == newIndex) return;
      uint minIndex = (uint) Math.Min(oldIndex, newIndex);
      uint maxIndex = (uint) Math.Max(oldIndex, newIndex);

      var minItem = list[(int) minIndex];
      var maxItem = list[(int) maxIndex];
      list.RemoveAt((int) maxIndex);
      list[(int) minIndex] = maxItem;
      list.Insert((int) maxIndex, minItem);
    }

    private static void RemoveFromList([NotNull] ListEvents<ConfigurationEntry> configurations,
      [NotNull] IViewableProperty<ConfigurationId> selectedId, ConfigurationId configId)
    {
      var indexOfSelected = configurations.IndexWhere(e => e.ConfigurationId.Equals(configId));
      // The new selection is the next entry, or the previous one when the removed entry was last,
      // or null when it was the only entry. For [A,B,C], removing C selects B and removing A
      // selects B.
      var previouslySelectedConfig = configurations.Count == 1
        ? null
        : indexOfSelected == configurations.Count - 1
          ? (ConfigurationEntry?) configurations[indexOfSelected - 1]
          : configurations[indexOfSelected + 1];
      configurations.RemoveAt(indexOfSelected);
      selectedId.Value = previouslySelectedConfig?.ConfigurationId;
    }

    private static void AddToList([NotNull] ListEvents<ConfigurationEntry> dialogConfigurations, [NotNull] IViewableProperty<ConfigurationId> selectedId,
      ConfigurationEntry newConfiguration, [NotNull] IViewableProperty<BeControl> view, int? index = null)
    {
      // With no index the entry is appended.
      index ??= dialogConfigurations.Count;
      dialogConfigurations.Insert(index.Value, newConfiguration);
      selectedId.Value = newConfiguration.ConfigurationId;
      var control = view.Value as BeControl;
      // Focuses the first text box of whatever editor is current once the selection is set.
      control?.Descendants<BeTextBox>().FirstOrDefault()?.Focus.Fire(Unit.Instance);
    }

    /// <summary>
    /// The clone keeps the template, name and a cloned configuration under a fresh Guid, so its
    /// name duplicates the source's.
    /// </summary>
    private static ConfigurationEntry CloneConfiguration(ConfigurationEntry current)
    {
      var generateNewGuid = Guid.NewGuid();
      return new ConfigurationEntry(current.TemplateId.Id, generateNewGuid, current.Name.Value,
        current.Configuration.Clone());
    }

    /// <summary>
    /// Looks up the template by id and builds a new entry from it under a fresh Guid.
    /// </summary>
    private static ConfigurationEntry CreateConfiguration(TemplateId templateId)
    {
      var template = Templates.First(templateId);
      var guid = Guid.NewGuid();

      var configurationEntry = ConfigurationsStore.CreateConfigurationFromTemplate(template, guid);
      return configurationEntry;
    }
  }
}
