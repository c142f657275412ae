// Stand-in for the vendor platform's UnitTestSessionStatusFilter: the tests of a session whose result has its status; it counts them (visible: those the additional filter shows too).
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public abstract class UnitTestSessionStatusFilter : IUnitTestSessionStatusFilter
  {
    protected UnitTestSessionStatusFilter(string name, UnitTestStatus status, IconId icon, Lifetime lifetime, IUnitTestSession session,
      IUnitTestResultManager resultManager, IUnitTestTreeFilter additionalFilter)
    {
      Name = name;
      Status = status;
      Icon = icon;
      Session = session;
      ResultManager = resultManager;
      AdditionalFilter = additionalFilter;
      Count = new CountProperty(() =>
      {
        var tests = session.Elements.Where(e => e.Kind == UnitTestElementKind.Test && ResultMatches(resultManager.GetResult(e, session))).ToList();
        var criterion = additionalFilter?.Value.Value?.Criterion;
        return new TestCount(criterion == null ? tests.Count : tests.Count(criterion.Matches), tests.Count);
      });
    }

    public string Name { get; }
    public UnitTestStatus Status { get; }
    public IconId Icon { get; }
    public IUnitTestSession Session { get; }
    public IUnitTestResultManager ResultManager { get; }
    public IUnitTestTreeFilter AdditionalFilter { get; }
    public IProperty<bool> IsEnabled { get; } = new Property<bool>("UnitTestSessionStatusFilter.IsEnabled", false);
    public IProperty<TestCount> Count { get; }

    public abstract bool ResultMatches(UnitTestResult result);

    /// <summary>Whether the element's result in the session has the filter's status.</summary>
    public bool Matches(IUnitTestElement element) => ResultMatches(ResultManager.GetResult(element, Session));
  }
}
