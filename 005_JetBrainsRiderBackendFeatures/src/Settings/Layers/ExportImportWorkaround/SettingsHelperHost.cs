/*
 * Connects a remote settings helper model to the settings copy machinery, so the client can export
 * settings to EditorConfig, ClangFormat or a temporary file, or import them from a file. The
 * constructor subscribes to the model's export requests and its session property. For each export
 * or import session it builds a CopySettingsDialogModel and groups that model's settings tree by
 * category, using the registered category providers. The session's calls then list the categories
 * once the tree or an error appears, select every tree item under the checked categories, and
 * write the selection to a temporary .DotSettings file or to the product global layer. IsReady is
 * set last, after every subscription is in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Application.Communication;
using JetBrains.Application.Settings.Storage.DefaultBody;
using JetBrains.Application.Settings.Storage.DefaultFileStorages;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.Application.UI.Settings.ImportExport.Model;
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.EditorConfig;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Progress;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.Threading;

namespace JetBrains.Rider.Backend.Features.Settings.Layers.ExportImportWorkaround
{
  [ShellComponent]
  public class SettingsHelperHost
  {
    private readonly ILogger myLogger;
    private readonly UserFriendlySettingsLayers myLayers;

    [NotNull]
    private readonly WebProxySettingsReader myWebProxySettingsReader;

    [NotNull]
    private readonly InternKeyPathComponent myInterned;

    [NotNull]
    private readonly GlobalSettings myGlobalSettings;

    [NotNull]
    private readonly IThreading myThreading;

    [NotNull]
    private readonly UITaskExecutor myUITaskExecutor;

    [NotNull]
    private readonly IExportableSettingsCategoryProvider[] myExportableCategoryProviders;

    public SettingsHelperHost(Lifetime lifetime,
      ILogger logger,
      SettingsHelperModel helperModel,
      [NotNull] [ItemNotNull] IEnumerable<IExportableSettingsCategoryProvider> categoryProviders,
      UserFriendlySettingsLayers layers,
      WebProxySettingsReader webProxySettingsReader,
      InternKeyPathComponent interned,
      GlobalSettings globalSettings,
      EditorConfigOptionsExporter editorConfigOptionsExporter,
      ClangFormatOptionsExporter clangFormatOptionsExporter,
      IThreading threading,
      UITaskExecutor uiTaskExecutor)
    {
      myLogger = logger;
      myLayers = layers;
      myWebProxySettingsReader = webProxySettingsReader;
      myInterned = interned;
      myGlobalSettings = globalSettings;
      myThreading = threading;
      myUITaskExecutor = uiTaskExecutor;

      // The providers are copied into an array once, because every tree item triggers a lookup
      // through them; their order decides which provider wins when several recognise the same key.
      myExportableCategoryProviders = categoryProviders.ToArray();

      // A request that arrives while no solution is open is dropped without a reply or a log
      // entry.
      helperModel.ExportToEditorConfig.Advise(lifetime, additionalExport =>
      {
        var solution = Shell.Instance.GetComponent<RiderSolutionManager>().CurrentSolution;
        if (solution == null)
          return;

        editorConfigOptionsExporter.ExportAll(solution, solution.GetSettingsStore(), additionalExport: additionalExport);
      });

      helperModel.ExportToClangFormat.Advise(lifetime, () =>
      {
        var solution = Shell.Instance.GetComponent<RiderSolutionManager>().CurrentSolution;
        if (solution == null)
          return;

        clangFormatOptionsExporter.ExportAll(solution, solution.GetSettingsStore(), additionalExport: "");
      });

      // ViewNotNull runs this handler for each non-null session value, and lt ends when the
      // session is replaced. This handler acts only on export sessions and the next one only on
      // import sessions, so only one of them does work for any session.
      helperModel.Session.ViewNotNull(lifetime, (lt, s) =>
      {
        if (!(s is ExportSessionModel exportSessionModel)) return;

        myLogger.Verbose("Opening export session...");
        // An export reads from the IDE settings store, with the product global layer selected as
        // the source.
        var settingsSourceModel = new SettingsSourceModel(lt, myLayers.SettingsStore, myWebProxySettingsReader, myInterned);
        settingsSourceModel.SelectedSource.Value = SettingsSourceModel.SourceKind.Ide;
        settingsSourceModel.Store.SelectedStore.Value = settingsSourceModel.Store.AvailableStores.GetLayerById(myGlobalSettings.ProductGlobalLayerId);
        settingsSourceModel.Store.IsReadingDefaultsFromSource.Value = false;

        var model = new CopySettingsDialogModel(lt, settingsSourceModel, false, myThreading, webProxySettingsReader, interned);
        // The mapping is recomputed each time the root items change and stays null until a tree
        // exists, which is why GetExportableCategories and the writers read it only after the tree
        // is ready.
        var categoryToItemModelsProperty = model.Tree.RootItems.Select(lifetime, "CategoryToItemModel",
          items =>
          {
            if (items == null)
              return null;

            var mapping = new OneToListMap<string, SettingsSnapshotTreeModel.ItemModel>();
            foreach (var itemModel in items)
              BuildMapping(itemModel, mapping);

            return mapping;
          });

        myLogger.Verbose("Register export calls...");
        // Both calls capture this session's model and mapping, so a later session gets its own
        // pair and never sees these selections.
        exportSessionModel.GetAvailableSettingsCategory.Set(_ => GetExportableCategories(lt, model, categoryToItemModelsProperty));
        exportSessionModel.WriteToTempFile.Set(@set => WriteToExportedFile(lt, @set, model, categoryToItemModelsProperty));
      });

      helperModel.Session.ViewNotNull(lifetime, (lt, s) =>
      {
        if (!(s is ImportSessionModel importSessionModel)) return;

        myLogger.Verbose("Opening import session...");
        // If the path cannot be parsed, the session still gets handlers, which return no
        // categories and report every write as failed, so client calls are answered rather than
        // left pending.
        var externalFilePath = FileSystemPath.TryParse(importSessionModel.ExternalFile);

        if (externalFilePath.IsNullOrEmpty())
        {
          importSessionModel.GetAvailableSettingsCategory.Set(_ => new List<SettingsCategory>());
          importSessionModel.WriteToLayer.Set(_ => false);
          myLogger.Error("Can't parse file = '{0}'.", externalFilePath);
          return;
        }

        // The parsed path becomes an absolute URI, and its original string is used as the file
        // storage name for a file-based source.
        var fileUri = new Uri(externalFilePath.FullPath, UriKind.Absolute);
        var settingsSourceModel = new SettingsSourceModel(lifetime, layers.SettingsStore, webProxySettingsReader, interned)
        {
          SelectedSource =
          {
            Value = SettingsSourceModel.SourceKind.File,
          },
          FileStorage =
          {
            FileStorageFilename = {Value = fileUri.OriginalString }
          }
        };

        var model = new CopySettingsDialogModel(lifetime, settingsSourceModel, true, myThreading, webProxySettingsReader, interned);

        var categoryToItemModelsProperty = model.Tree.RootItems.Select(lifetime, "CategoryToItemModel",
          items =>
          {
            if (items == null)
              return null;

            var mapping = new OneToListMap<string, SettingsSnapshotTreeModel.ItemModel>();
            foreach (var itemModel in items)
              BuildMapping(itemModel, mapping);

            return mapping;
          });

        importSessionModel.GetAvailableSettingsCategory.Set(_ => GetExportableCategories(lt, model, categoryToItemModelsProperty));
        importSessionModel.WriteToLayer.Set(set => WriteToLayer(set, model, categoryToItemModelsProperty));
      });

      helperModel.IsReady.Value = true;
    }

    /// <summary>
    /// The selection and the write run as one cancelable UI task. If the task ends before the
    /// temporary file is created, exportedFile stays null and the caller gets
    /// OperationCanceledException instead of a path.
    /// </summary>
    [NotNull]
    private string WriteToExportedFile(Lifetime lt, [NotNull] [ItemNotNull] List<string> checkedItems,
      [NotNull] CopySettingsDialogModel model,
      [NotNull] IProperty<OneToListMap<string, SettingsSnapshotTreeModel.ItemModel>> categoryToItemModels)
    {
      FileSystemPath exportedFile = null;
      myUITaskExecutor.SingleThreaded.ExecuteTask(Resources.Strings.ExportSettings_Text, TaskCancelable.Yes, pi =>
      {
        pi.Start(1);
        var map = categoryToItemModels.Value;
        // Each checked category name is expanded through the mapping to all tree items filed under
        // it, and each of those items is marked selected before the model writes.
        foreach (var itemModel in checkedItems.SelectMany(x => map[x]))
          itemModel.IsSelected.Value = true;

        exportedFile = FileSystemDefinition.CreateTemporaryFile(null, ".DotSettings", "Export.GlobalSettingsStorage");
        model.WriteToFile(exportedFile);
        pi.Advance(1);
        lt.AddAction(() =>
        {
        });
      });

      if (exportedFile != null)
        return exportedFile.FileAccessPath;

      throw new OperationCanceledException();
    }

    /// <summary>
    /// This uses the same selection step as the export, but writes into the product global layer.
    /// True is returned as soon as ExecuteTask returns.
    /// </summary>
    [NotNull]
    private bool WriteToLayer([NotNull][ItemNotNull] List<string> checkedItems,
      [NotNull] CopySettingsDialogModel model,
      [NotNull] IProperty<OneToListMap<string, SettingsSnapshotTreeModel.ItemModel>> categoryToItemModels)
    {
      myUITaskExecutor.SingleThreaded.ExecuteTask(Resources.Strings.ImportSettings_Text, TaskCancelable.Yes, pi =>
      {
        pi.Start(1);
        var map = categoryToItemModels.Value;

        foreach (var itemModel in checkedItems.SelectMany(x => map[x]))
          itemModel.IsSelected.Value = true;

        var globalLayer = myLayers.GetLayerById(myGlobalSettings.ProductGlobalLayerId);

        model.WriteToLayer(globalLayer);

        pi.Advance(1);
      });
      return true;
    }

    [NotNull]
    private List<SettingsCategory> GetExportableCategories(Lifetime lt, [NotNull] CopySettingsDialogModel model, [NotNull] IProperty<OneToListMap<string, SettingsSnapshotTreeModel.ItemModel>> mapping)
    {
      myLogger.Verbose("Start getting exportable categories...");

      // Need to wait model ready (error or tree when taking a settings nodes from extra layer - file/other).
      var hasError = model.Error.Select(lt, "hasError", x => x != null);
      var hasTree = model.Tree.RootItems.Select(lt, "hasTree", x => x != null);
      // isReady becomes true as soon as either an error or a root item list is present, whichever
      // comes first.
      var isReady = PropertyBinding.CreateOr(lt, hasError, hasTree);

      myUITaskExecutor.SingleThreaded.ExecuteTask(Resources.Strings.GettingExportableCategories_Text, TaskCancelable.Yes, pi =>
      {
        myLogger.Verbose("Waiting ready status...");
        // JetDispatcher.Run keeps pumping while the condition holds, so the wait ends only when
        // the model is ready or the user cancels; TimeSpan.MaxValue removes any time limit.
        JetDispatcher.Run(() => !isReady.Value && !pi.IsCanceled, TimeSpan.MaxValue);
      });

      myLogger.Verbose("Returning the result...");
      // Reaching this point without readiness means the wait was cancelled, and an empty list is
      // returned rather than an exception.
      if (!isReady.Value)
        return new List<SettingsCategory>();

      // A load error, such as an unreadable import file, is rethrown to the caller instead of
      // being reported as an empty category list.
      var error = model.Error.Value;
      if (error != null)
        throw error;

      var itemMapping = mapping.Value;
      if (itemMapping == null)
        return new List<SettingsCategory>();

      // Each distinct category gives one entry. For example, tree items filed under A, A and B
      // produce two entries, A and B, each with its related configs, or null if no provider lists
      // any.
      return itemMapping.Keys.ToList().Select(x => new SettingsCategory(x, GetIdeaConfigsBy(x))).ToList();
    }

    /// <summary>
    /// The first provider that recognises the key decides its category. When none does, category
    /// ends as whatever the last provider set through its out parameter.
    /// </summary>
    private bool TryGetCategoryBy(SettingsKey x, out string category)
    {
      category = null;
      foreach (var categoryProvider in myExportableCategoryProviders)
      {
        if (categoryProvider.TryGetCategoryBy(x, out category))
          return true;
      }

      return false;
    }

    /// <summary>
    /// Null, not an empty list, signals that no provider knows the category.
    /// </summary>
    [CanBeNull]
    private List<string> GetIdeaConfigsBy(string category)
    {
      foreach (var categoryProvider in myExportableCategoryProviders)
      {
        if (categoryProvider.TryGetRelatedIdeaConfigsBy(category, out var s))
        {
          return s.ToList();
        }
      }

      return null;
    }

    /// <summary>
    /// The walk is depth-first and visits children even when the parent has no category. For
    /// example, a parent in category A with a child in category B is added under A, and the child
    /// under B. Both are then selected if A and B are checked, and a child can also share its
    /// parent's category.
    /// </summary>
    private void BuildMapping([NotNull] SettingsSnapshotTreeModel.ItemModel itemModel, [NotNull] OneToListMap<string, SettingsSnapshotTreeModel.ItemModel> mapping)
    {
      var key = itemModel.Key.SettingsKey;
      if (TryGetCategoryBy(key, out var category))
      {
        mapping.Add(category, itemModel);
      }

      foreach (var child in itemModel.Children)
        BuildMapping(child, mapping);
    }
  }
}
