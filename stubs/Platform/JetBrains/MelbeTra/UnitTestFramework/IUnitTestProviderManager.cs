// Stand-in for the vendor platform's IUnitTestProviderManager: the test frameworks that the
// unit-test runner uses.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  public interface IUnitTestProviderManager
  {
    IEnumerable<IUnitTestProvider> GetEnabledProviders();
  }
}
