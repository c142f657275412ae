/*
 * Registers, per solution, a popups host that adds no members of its own.
 */
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.CoveringTestsPopup
{
  [SolutionComponent]
  public class RiderCoveringTestsPopupsHost : IRiderCoveringTestsPopupsHost
  {
  }
}
