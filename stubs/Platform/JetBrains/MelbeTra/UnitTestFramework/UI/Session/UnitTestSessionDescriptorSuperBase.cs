// Stand-in for the vendor platform's UnitTestSessionDescriptorSuperBase: the view model of a session's window: its tree of the session's tests (built again when the elements or the criterion change), its title (the session's name) and whether it shows the last launch's log.
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.UI.Explorer.Common;
using JetBrains.IDE.StackTrace;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Initialization;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Session
{
  public abstract class UnitTestSessionDescriptorSuperBase : UnitTestDescriptorBase, IUnitTestSessionTreeViewModel, IUnitTestSessionRunWindow
  {
    protected UnitTestSessionDescriptorSuperBase(Lifetime lifetime, ISolution solution, IUnitTestSession session, IUnitTestElementRepository elementRepository,
      IUnitTestResultManager resultManager, IUnitTestViewModelFactory viewModelFactory, StackTracePathResolverCache pathResolverCache,
      IUnitTestingInitializationAwaiter utReadyTask) : base(lifetime, solution)
    {
      Session = session;
      ResultManager = resultManager;
      TreeModel = new UnitTestSessionTree(lifetime, session, solution.GetComponent<IUnitTestElementStore>(), resultManager, viewModelFactory);
      Title = new Property<string>("UnitTestSessionDescriptor.Title", session.Name.Value);
      session.Name.Change.Advise(lifetime, name => Title.Value = name);
    }

    public IUnitTestSession Session { get; }
    public IUnitTestResultManager ResultManager { get; }
    public UnitTestSessionTree TreeModel { get; }
    IUnitTestSessionTree IUnitTestSessionTreeViewModel.TreeModel => TreeModel;
    public override IUnitTestTree TreeModelBase => TreeModel;
    public IProperty<string> Title { get; }
    public IProperty<System.Collections.Generic.IReadOnlySet<JetBrains.Util.dataStructures.TypedIntrinsics.Int32<JetBrains.MelbeTra.UnitTestFramework.Elements.IUnitTestElement>>> SelectedElements { get; } =
      new Property<System.Collections.Generic.IReadOnlySet<JetBrains.Util.dataStructures.TypedIntrinsics.Int32<JetBrains.MelbeTra.UnitTestFramework.Elements.IUnitTestElement>>>("UnitTestSessionDescriptor.SelectedElements");
    public IProperty<bool> IsLastLaunchLogDisplayed { get; } = new Property<bool>("UnitTestSessionDescriptor.IsLastLaunchLogDisplayed", false);

    /// <summary>Called once the window of the session is registered.</summary>
    public virtual void Initialize()
    {
    }
  }
}
