/*
 * Supplies the host provider for a run-until-fail test action whose behaviour comes from the base
 * class; the single override always returns the provider registered under the name "Debug".
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.MelbeTra.UnitTestFramework.Actions;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Actions
{
  [Action("RiderUnitTest.DebugFromContextUntilFail", typeof(Strings), "DebugUnitTestsUntilFailActionText")]
  public class RiderUnitTestDebugUntilFailAction : UnitTestRunContextUntilFailBase
  {
    protected override IHostProvider GetHostProvider()
    {
      return UnitTestHost.Instance.GetProvider("Debug");
    }
  }
}
