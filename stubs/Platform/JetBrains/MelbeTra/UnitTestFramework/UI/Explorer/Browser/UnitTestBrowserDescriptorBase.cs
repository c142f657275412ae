// Stand-in for the vendor platform's UnitTestBrowserDescriptorBase: the view model of the unit-test explorer: the tree of all the solution's tests.
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.UI.Explorer.Common;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Initialization;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Settings;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Explorer.Browser
{
  public abstract class UnitTestBrowserDescriptorBase : UnitTestDescriptorBase
  {
    protected UnitTestBrowserDescriptorBase(Lifetime lifetime, ISolution solution, IUnitTestingSettings settings, IUnitTestElementStore elementStore,
      IUnitTestElementRepository elementRepository, IUnitTestViewModelFactory viewModelFactory, IUnitTestingInitializationAwaiter utReadyTask)
      : base(lifetime, solution)
    {
      TreeModel = new UnitTestTree(lifetime, elementStore, () => elementRepository.Query(SolutionCriterion.Instance), viewModelFactory);
    }

    public UnitTestTree TreeModel { get; }
    public override IUnitTestTree TreeModelBase => TreeModel;
  }
}
