// Stand-in for the vendor platform's UnitTestProviderManager: every test framework of the solution's
// components is enabled.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  [SolutionComponent]
  public class UnitTestProviderManager : IUnitTestProviderManager
  {
    private readonly IReadOnlyList<IUnitTestProvider> myProviders;

    public UnitTestProviderManager(IEnumerable<IUnitTestProvider> providers) => myProviders = providers.ToList();

    public IEnumerable<IUnitTestProvider> GetEnabledProviders() => myProviders;
  }
}
