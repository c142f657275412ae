/*
 * The constructor subscribes to the protocol's assembly diff model. For each tree entry it builds
 * an AssemblyDiffTreeHost and loads the tree's locations into it. Nearly all the constructor's
 * parameters are only forwarded to each host, and the component keeps no fields, so the
 * subscription is its only lasting effect.
 */
using JetBrains.Application.changes;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Handlers;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Progress;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.IDE;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Comparers;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Persistence;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.SearchProviders;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Util;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Vcs
{
  /// <summary>
  /// The assembly diffs of the open solution: each tree that the IDE adds to the model (by its key,
  /// with the two assemblies' locations) gets its host for as long as it stays in the model, and
  /// the host compares the two assemblies.
  /// </summary>
  [SolutionComponent]
  public class AssemblyDiffTreesHost
  {
    public AssemblyDiffTreesHost(Lifetime lifetime, ILogger logger, ISolution solution, IShellLocks shellLocks,
      IPsiFiles psiFiles, IPsiModules psiModules, IPsiCachesState psiCachesState, ExplorerModelManager explorerModelManager,
      ChangeManager changeManager, UITaskExecutor uiTaskExecutor, ISettingsStore settingsStore, IActionManager actionManager,
      IAssemblyExplorerComparerProvider assemblyExplorerComparerProvider, PersistentModelManager persistentModelManager,
      SolutionFeaturePartsContainer parts, ElementSearchCache elementSearchCache, IconHost iconHost, RequirementsManager requirementsManager,
      ITextAttributesKeyProvider textAttributesKeyProvider)
    {
      // The model is taken once; every later change to its Trees map reaches the View callback
      // below.
      var model = solution.GetProtocolSolution().GetAssemblyDiffModel();
      // View calls the callback for entries already present and for each one added later.
      // treeLifetime ends when the entry is removed or replaced, or when the solution's lifetime
      // ends.
      model.Trees.View(lifetime, (treeLifetime, key, tree) =>
      {
        // The host receives treeLifetime, so whatever it sets up ends with its tree. It also
        // receives the model and the key of its entry.
        var host = new AssemblyDiffTreeHost(treeLifetime, logger, model, key, solution, shellLocks, psiFiles, psiModules, psiCachesState,
          explorerModelManager, changeManager, uiTaskExecutor, settingsStore, actionManager, assemblyExplorerComparerProvider,
          persistentModelManager, parts, elementSearchCache, iconHost, requirementsManager, textAttributesKeyProvider);
        // Items are added only after the host is fully built, from the locations the tree carried
        // when it arrived.
        host.AddItemsByPath(tree.Locations);
      });
    }
  }
}
