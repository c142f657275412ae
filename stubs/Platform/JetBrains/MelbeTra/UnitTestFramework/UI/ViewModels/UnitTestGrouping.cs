// Stand-in for the vendor platform's grouping of a unit-test tree: its group providers, in order.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels
{
  public sealed class UnitTestGrouping
  {
    public UnitTestGrouping(IReadOnlyList<IUnitTestTreeGroupProviderMarker> providers) => Providers = providers;
    public IReadOnlyList<IUnitTestTreeGroupProviderMarker> Providers { get; }
  }
}
