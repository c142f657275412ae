/*
 * Declares the contract for deciding whether a unit test element can be run with coverage.
 */
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  public interface IRiderUnitTestCoverageAvailabilityChecker
  {
    HostProviderAvailability GetAvailability(IUnitTestElement element);
  }
}
