/*
 * Builds the inspection catalogue that the static-analysis protocol model hands out on request.
 * Each catalogue request resolves an effective severity per inspection id and emits one entry per
 * language implementation, plus the Roslyn-sourced items, grouped by configurable group.
 * Severities start from application-wide settings and can only be raised by EditorConfig mount
 * points and project mount points tagged with a user-friendly layer id. A separate shell component
 * supplies one settings storage through two mount points: a predefined, always-available, hidden
 * layer, and a writable point that is never available for reading.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Web;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Implementation;
using JetBrains.Application.Settings.Storage.DefaultBody;
using JetBrains.Application.Settings.Upgrade;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.Collections;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Explanatory;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi.impl.EditorConfig;
using JetBrains.Rider.Model.StaticAnalysis;
using JetBrains.Util;
using JetBrains.Application.Settings.Storage;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.Qodana;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Util;
using Severity = JetBrains.MelbeTra.Feature.Services.Daemon.Severity;

namespace JetBrains.Rider.Backend.Features.StaticAnalysis;

[SolutionComponent]
public class QodanaInspectionsRetriever
{
  /// <summary>
  /// Consulted only by GetDescription, which appends a link for each provider that knows the
  /// inspection id.
  /// </summary>
  private readonly IEnumerable<ICodeInspectionWikiDataProvider> myWikiDataProviders;

  public QodanaInspectionsRetriever(HighlightingSettingsManager highlightingSettingsManager, IEnumerable<ICodeInspectionWikiDataProvider> wikiDataProviders,
    ISolution solution, IRoslynInspectionsRetriever roslynInspections)
  {
    var model = solution.GetProtocolSolution().GetStaticAnalysisModel();
    myWikiDataProviders = wikiDataProviders;
    // The handler ignores both arguments and rebuilds every collection on each call, so each
    // request reflects the settings current at that moment.
    model.GetInspections.Set((_, _) =>
    {
      IList<ConfigurableSeverityItem> roslynSeverityItems = roslynInspections.RetrieveSeverities();
      var dict = new Dictionary<(string GroupId, string GroupTitle), List<Inspection>>();

      var settingsStore = solution.GetComponent<ISettingsStore>();
      var inspectionSeveritiesEntry = settingsStore.Schema.GetIndexedEntry((HighlightingSettings key) => key.InspectionSeverities);
      var context = settingsStore.BindToContextTransient(ContextRange.ApplicationWide, BindToContextFlags.Normal);

      // Keyed by inspection id and seeded from every severity configuration, internal ones
      // included, so later lookups by these ids always find an entry.
      var severityMapping = new Dictionary<string, Severity>();
      foreach (var severityItem in highlightingSettingsManager.SeverityConfigurations)
      {
        // A null from the application-wide layer means nothing is stored for that id, so the
        // item's declared default is used instead.
        severityMapping[severityItem.Id] = (Severity)(context.GetIndexedValue(inspectionSeveritiesEntry, severityItem.Id, null) ??
             severityItem.DefaultSeverity);
      }

      var storageMountPoints = settingsStore.MountPoints.MountPoints.Where(x =>
        x.IsAvailable is ConfigFileMountPointAvailability { ConfigFileType: EditorConfigService });
      // Project mount points count only when their metadata carries a user-friendly layer id.
      var xaml = from x in settingsStore.MountPoints.MountPoints
        where x.IsAvailable is IsAvailableByDataConstant<IProject> && 
              x.Metadata.TryGet<string>(UserFriendlySettingsLayers.LayerId, out var _)
        select x;
      // Each mount point is bound on its own, so its own stored values are enumerated rather than
      // a merged view of all layers.
      foreach (var storageMountPoint in xaml.Concat(storageMountPoints))
      foreach (var tuple in settingsStore.BindToMountPointsTransient(new ImmutableContextBoundMountPoints([storageMountPoint]))
                 .EnumIndexedValues(inspectionSeveritiesEntry))
      {
        var id = (string)tuple.Key;
        // A layer value can only raise the mapped severity under the enum's ordering, never lower
        // it. Ids missing from the seeded mapping are skipped.
        var severity = (Severity)(tuple.Value ?? Severity.DO_NOT_SHOW);

        if (severityMapping.ContainsKey(id) && severityMapping[id] < severity)
          severityMapping[id] = severity;
      }

      foreach (var severityItem in highlightingSettingsManager.SeverityConfigurations)
      {
        if (severityItem.Internal) continue;
        // One Inspection is produced per language implementation, so an id implemented for two
        // languages appears twice in its group.
        foreach (var psiLanguageType in highlightingSettingsManager.GetInspectionImplementations(severityItem.Id))
        {
          // Single throws if the group id has no descriptor or has more than one.
          var groupDescriptor = highlightingSettingsManager.ConfigurableGroups.Single(x=>x.Key == severityItem.GroupId);
          var severities = dict.GetOrCreateValue<(string GroupId, string GroupTitle), List<Inspection>>((severityItem.GroupId, groupDescriptor.Title));
          var severity = severityMapping[severityItem.Id];
          var inspection = new Inspection(
            severityItem.Id,
            StaticAnalysisHost.SeverityToProtocol(severity),
            severityItem.FullTitle,
            severity != Severity.DO_NOT_SHOW,
            psiLanguageType.PresentableName,
            GetDescription(severityItem),
            severityItem.SolutionAnalysisMode is SolutionAnalysisMode.Server or SolutionAnalysisMode.SwitchableServerLocal,
            false);
          severities.Add(inspection);
        }
      }

      // Roslyn items use only their default severity, with no settings-layer adjustment. Their
      // language is fixed to C#, and their final flag is true, where it is false for the items
      // above.
      foreach (var roslynSeverityItem in roslynSeverityItems)
      {
        var groupDescriptor = highlightingSettingsManager.ConfigurableGroups.Single(x=>x.Key == roslynSeverityItem.GroupId);
        var severities = dict.GetOrCreateValue<(string GroupId, string GroupTitle), List<Inspection>>((roslynSeverityItem.GroupId, groupDescriptor.Title));

        var inspection = new Inspection(
          roslynSeverityItem.Id,
          StaticAnalysisHost.SeverityToProtocol(roslynSeverityItem.DefaultSeverity),
          roslynSeverityItem.FullTitle,
          roslynSeverityItem.DefaultSeverity != Severity.DO_NOT_SHOW,
          "C#",
          roslynSeverityItem.Description ?? roslynSeverityItem.Title,
          false,
          true);
        severities.Add(inspection);
      }
      // Produces one InspectionGroup per distinct (group id, title) pair, with its inspections in
      // insertion order.
      return dict.Select(x => new InspectionGroup(x.Key.GroupTitle, x.Key.GroupId, x.Value.ToArray())).ToArray();
    });
  }

  /// <summary>
  /// Falls back to the title when there is no description. For example, two providers that both
  /// know the id yield two "Learn more" links. Each link value is HTML-encoded before insertion.
  /// </summary>
  private string GetDescription(ConfigurableSeverityItem severityItem)
  {
    var description = severityItem.Description ?? severityItem.Title;
    if (myWikiDataProviders == null)
      return description;

    foreach (var wikiDataProvider in myWikiDataProviders)
    {
      if (wikiDataProvider.TryGetValue(severityItem.Id, out var value))
      {
        description += " <a href=\"" + HttpUtility.HtmlEncode(value) + "\">Learn more...</a>";
      }
    }
    return description;
  }
}

/// <summary>
/// Exposes a single settings storage to the shell settings system, both as a storage and as a
/// predefined mount point.
/// </summary>
[ShellComponent]
public class QodanaSettingsMountPointProvider : IProvider<ISettingsStorage>, IProvider<ISettingsStorageMountPoint>
{
  private readonly CollectionEvents<ISettingsStorageMountPoint> mySettingsStorageMountPoints;
  private readonly CollectionEvents<ISettingsStorage> mySettingsStorages;

  public QodanaSettingsMountPointProvider(
    [NotNull] Lifetime lifetime,
    [NotNull] InternKeyPathComponent interned,
    ILogger logger)
  {
    if (interned == null)
      throw new ArgumentNullException(nameof(interned));
    mySettingsStorageMountPoints = new CollectionEvents<ISettingsStorageMountPoint>(lifetime,
      "QodanaSettingsMountPointProvider:SettingsStorageMountPoints");
    mySettingsStorages = new CollectionEvents<ISettingsStorage>(lifetime,
      "QodanaSettingsMountPointProvider:SettingsStorages");
    var settingsStorage = SettingsStorageFactory.CreateStorage(lifetime,
      "QodanaSettingsMountPointProvider:Storage", logger, interned);
    mySettingsStorages.Add(settingsStorage);
    // Very low priority, always available, hidden from user-friendly layers and excluded from
    // settings migration.
    var mountPoint = new SettingsStorageMountPoint(settingsStorage, SettingsStorageMountPoint.MountPath.Default,
      MountPointFlags.Predefined, -1e+07,
      IsAvailable.Always, "QodanaSettingsMountPointProvider:MountPoint");
    mountPoint.Metadata.AsUntyped.Set(UserFriendlySettingsLayers.IsHiddenFromUserFriendlyLayers, true);
    mountPoint.Metadata.Set(SettingsMigrationManager.DisableMigration, true);
    mySettingsStorageMountPoints.Add(mountPoint);

    // Shares the same storage, so writes made through this point become visible via the predefined
    // mount point. Because it is never available and is not added to the mount point collection,
    // it is not read as a layer itself and is reached only through this property.
    WritableStorageMountPoint = new SettingsStorageMountPoint(settingsStorage, SettingsStorageMountPoint.MountPath.Default,
      MountPointFlags.Writable, SettingsStorageMountPointPriorityClasses.TemporaryOverrideWriteOperations,
      IsAvailable.Never, "QodanaSettingsMountPointProvider:MountPoint");
    WritableStorageMountPoint.Metadata.AsUntyped.Set(UserFriendlySettingsLayers.IsHiddenFromUserFriendlyLayers, true);
    WritableStorageMountPoint.Metadata.Set(SettingsMigrationManager.DisableMigration, true);
  }

  public ISettingsStorageMountPoint WritableStorageMountPoint { get;}
  
  /// <summary>
  /// The collection holds the one storage created in the constructor, with a lifetime bound to the
  /// component's.
  /// </summary>
  ICollectionEvents<ISettingsStorage> IProvider<ISettingsStorage>.Items => mySettingsStorages;
  ICollectionEvents<ISettingsStorageMountPoint> IProvider<ISettingsStorageMountPoint>.Items => mySettingsStorageMountPoints;
}
