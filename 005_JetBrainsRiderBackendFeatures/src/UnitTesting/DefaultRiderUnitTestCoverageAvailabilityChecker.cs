/*
 * Supplies the default coverage availability answer for unit test elements, reporting coverage as
 * unavailable for every element; as a shell component it is registered once for the whole shell.
 */
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.Util;
using JetBrains.Util.Reflection;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  [ShellComponent]
  public class DefaultRiderUnitTestCoverageAvailabilityChecker : IRiderUnitTestCoverageAvailabilityChecker
  {
    public HostProviderAvailability GetAvailability(IUnitTestElement element)
    {
      // The element is never inspected, so the answer is the same for every test element,
      // including null.
      return HostProviderAvailability.Unavailable;
    }
  }
}
