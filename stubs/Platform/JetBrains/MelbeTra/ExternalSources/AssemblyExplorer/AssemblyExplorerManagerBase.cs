// Stand-in for the vendor platform's AssemblyExplorerManagerBase: keeps the solution's assembly
// explorer: its list of added assemblies (the model) and the descriptor of the tree that shows it.
// Adding assemblies by path puts a node of each file under the model's root and asks for a full
// update of the tree; a path that is already there or does not exist is left out.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.changes;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.GroupingEvents;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Progress;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Comparers;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Content;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes.PersistentNodes;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Persistence;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.SearchProviders;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer
{
  public abstract class AssemblyExplorerManagerBase : IAssemblyExplorerManager
  {
    protected readonly Lifetime myLifetime;
    protected readonly ISolution mySolution;
    protected readonly IShellLocks myShellLocks;
    private readonly ExplorerModelManager myExplorerModelManager;
    private readonly IAssemblyExplorerComparerProvider myComparerProvider;
    private readonly AssemblyExplorerStyles myStyles;
    private AssemblyExplorerDescriptor myDescriptor;
    protected IAssemblyExplorer myOpened;

    protected AssemblyExplorerManagerBase(Lifetime lifetime, ISolution solution, IShellLocks shellLocks, IPsiFiles psiFiles,
      IPsiModules psiModules, IPsiCachesState psiCachesState, AssemblyExplorerPersistence assemblyExplorerPersistence,
      ExplorerModelManager explorerModelManager, ChangeManager changeManager, AsyncCommitService commitService,
      UITaskExecutor uiTaskExecutor, ISettingsStore settingsStore, IActionManager actionManager,
      IAssemblyExplorerComparerProvider assemblyExplorerComparerProvider, PersistentModelManager persistentModelManager,
      SolutionFeaturePartsContainer parts, ElementSearchCache elementSearchCache,
      AssemblyExplorerDescriptorSettings assemblyExplorerDescriptorSettings, IGroupingEventFactory groupingEventFactory)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myShellLocks = shellLocks;
      myExplorerModelManager = explorerModelManager;
      myComparerProvider = assemblyExplorerComparerProvider;
      myStyles = solution.GetComponent<AssemblyExplorerStyles>();
    }

    public abstract bool IsActive { get; }
    public IAssemblyExplorer Opened => myOpened;
    public abstract void Open();
    public abstract void NavigateToTreeModelNode(TreeModelNode node, bool transferFocus);

    public AssemblyExplorerModel Model => myExplorerModelManager.Model;

    /// <summary>The descriptor of the explorer's tree, made once for the lifetime.</summary>
    protected IAssemblyExplorerDescriptor EnsureAssemblyExplorerDescriptor(Lifetime lifetime)
    {
      lock (myExplorerModelManager)
        return myDescriptor ??= new AssemblyExplorerDescriptor(lifetime, mySolution, myShellLocks, Model, myComparerProvider, myStyles);
    }

    public void AddItemsByPath(IEnumerable<FileSystemPath> paths)
    {
      var known = GetItemsPaths();
      foreach (var path in paths.Where(path => path != null && path.ExistsFile && !known.Contains(path)).Distinct())
        Model.Root.AddChild(lifetime => new PersistentAssemblyFileNode(lifetime, path.ToAssemblyLocation(), Model, Model.Root));
      ((AssemblyExplorerDescriptor)EnsureAssemblyExplorerDescriptor(myLifetime)).RequestFullUpdate();
    }

    public IReadOnlyList<FileSystemPath> GetItemsPaths() =>
      Model.Root.Children.OfType<PersistentAssemblyFileNode>().Select(node => node.Path).ToList();

    public void ClearModel()
    {
      foreach (var child in Model.Root.Children) Model.Root.RemoveChild(child);
      ((AssemblyExplorerDescriptor)EnsureAssemblyExplorerDescriptor(myLifetime)).RequestFullUpdate();
    }
  }
}
