// Stand-in for the vendor platform's AssemblyExplorerDescriptor: the tree of the assembly explorer
// (its tree model over the explorer's model, and its presenter). A requested update is announced to
// the subscribers of UpdateRequested on the main thread; navigation asks the navigation providers
// of the tree's nodes.
using System;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.TreeModels;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Comparers;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Content
{
  public class AssemblyExplorerDescriptor : IAssemblyExplorerDescriptor
  {
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly IShellLocks myLocks;

    public AssemblyExplorerDescriptor(Lifetime lifetime, ISolution solution, IShellLocks locks, AssemblyExplorerModel model,
      IAssemblyExplorerComparerProvider comparerProvider, AssemblyExplorerStyles styles)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myLocks = locks;
      AssemblyExplorerModel = model;
      AssemblyExplorerTreeModel = new AssemblyExplorerTreeModel(model, comparerProvider.GetComparer());
      Presenter = new AssemblyExplorerPresenter(styles);
    }

    public AssemblyExplorerModel AssemblyExplorerModel { get; }
    public AssemblyExplorerTreeModel AssemblyExplorerTreeModel { get; }
    public TreeModel Model => AssemblyExplorerTreeModel;
    public AssemblyExplorerPresenter Presenter { get; }

    public event EventHandler UpdateRequested;

    public void RequestFullUpdate() => myLocks.ExecuteOrQueue(myLifetime, "AssemblyExplorerDescriptor.RequestFullUpdate", () => UpdateRequested?.Invoke(this, EventArgs.Empty));

    /// <summary>Brings the tree in line with the model at once.</summary>
    public void ImmediateTreeUpdate() => Model.Update();

    public bool Navigate(TreeModelNode node, PopupWindowContextSource source, bool requestFocus, TabOptions tabOptions)
    {
      var manager = NavigationManager.GetInstance(mySolution);
      var point = manager.GetNavigationPoints<INavigationProvider<TreeModelNode>, TreeModelNode>(node).FirstOrDefault();
      return point != null && manager.Navigate(point, NavigationOptions.FromWindowContext(source, "", requestFocus, tabOptions));
    }
  }
}
