/*
 * Copies one unit test result onto its Rd covering-test model: the status, the status name as
 * text, the state icon, the outdated flag and the short message.
 */
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.IDE.UI;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Features.UnitTesting;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.UI;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.CoveringTestsPopup
{
  internal static class RdExtension
  {
    public static void UpdateTestResultInfo(this RdDotCoverCoveringTest rdTest, UnitTestResult testResult, IIconHost iconHost)
    {
      rdTest.Status.Value = testResult.Status.GetResultStatus().ToRd();
      rdTest.StatusMessage.Value = testResult.Status.GetResultStatus().ToString();
      // The icon depends on both the status and the outdated flag, and is converted through
      // iconHost before it is sent.
      rdTest.Icon.Value = iconHost.Transform(UnitTestIconManager.GetStateImage(testResult.Status, testResult.Outdated));
    
      rdTest.Outdated.Value = testResult.Outdated;
      rdTest.ShortMessage.Value = testResult.ShortMessage;
    }
  }
}
