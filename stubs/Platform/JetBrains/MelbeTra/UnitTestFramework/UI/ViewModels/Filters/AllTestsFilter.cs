// Stand-in for the vendor platform's AllTestsFilter: all the tests of a tree.
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public sealed class AllTestsFilter : IUnitTestSessionStatusFilter
  {
    public AllTestsFilter(Lifetime lifetime, IUnitTestSessionTree tree, IUnitTestTreeFilter additionalFilter)
    {
      Count = new CountProperty(() =>
      {
        var tests = tree.Session.Elements.Where(e => e.Kind == UnitTestElementKind.Test).ToList();
        var criterion = additionalFilter?.Value.Value?.Criterion;
        return new TestCount(criterion == null ? tests.Count : tests.Count(criterion.Matches), tests.Count);
      });
    }

    public string Name => "All";
    public UnitTestStatus Status => UnitTestStatus.None;
    public IProperty<bool> IsEnabled { get; } = new Property<bool>("AllTestsFilter.IsEnabled", true);
    public IProperty<TestCount> Count { get; }
  }
}
