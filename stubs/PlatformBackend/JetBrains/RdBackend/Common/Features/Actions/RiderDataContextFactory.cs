// Stand-in for the vendor platform's RiderDataContextFactory: the data context of an action that the IDE runs, from the values of its data context: the rules that the shell's providers give for them, over the open solution.
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Actions
{
  [ShellComponent]
  public class RiderDataContextFactory
  {
    private readonly IEnumerable<IRdDataRuleProvider> myProviders;
    private readonly RiderSolutionManager mySolutionManager;
    private readonly IComponentContainer myShell;

    public RiderDataContextFactory(IEnumerable<IRdDataRuleProvider> providers, RiderSolutionManager solutionManager, IComponentContainer shell)
    {
      myProviders = providers;
      mySolutionManager = solutionManager;
      myShell = shell;
    }

    public IDataContext CreateDataContextFrom(Lifetime lifetime, List<RdDataConstant> constants)
    {
      var solution = mySolutionManager.CurrentSolution;
      var rules = new List<IDataRule>
      {
        new DataRule<IComponentContainer>("Container", DataConstants.COMPONENT_CONTAINER, (IComponentContainer)solution ?? myShell)
      };
      if (solution != null) rules.Add(new DataRule<ISolution>("Solution", ProjectModelDataConstants.SOLUTION, solution));
      foreach (var constant in constants)
        foreach (var provider in myProviders)
          rules.AddRange(provider.GetDataRules(constant));
      return DataContexts.Instance.CreateOnApplicationWideState(lifetime, rules);
    }
  }
}
