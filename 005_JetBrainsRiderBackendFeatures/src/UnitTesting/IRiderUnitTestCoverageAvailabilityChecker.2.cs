/*
 * Reports, for one unit test element, whether coverage hosting is available, as a
 * HostProviderAvailability value.
 */
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  public interface IRiderUnitTestCoverageAvailabilityChecker
  {
    HostProviderAvailability GetAvailability(IUnitTestElement element);
  }
}
