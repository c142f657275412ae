// Stand-in for the vendor platform's IUnitTestSessionStatusFilter: a filter of a session's tests by status, with how many it counts.
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.Execution;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public interface IUnitTestSessionStatusFilter
  {
    string Name { get; }
    UnitTestStatus Status { get; }
    IProperty<bool> IsEnabled { get; }
    IProperty<TestCount> Count { get; }
  }
}
