/*
 * Treats the code style preview as available exactly when a solution is supplied, that is, when
 * the solution argument is not null.
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeStyle
{
  [ShellComponent]
  public class RiderCodeStyleAvailabilityChecker : CodeStyleAvailabilityChecker
  {
    public override bool IsPreviewAvailable(ISolution solution)
    {
      return solution != null;
    }
  }
}
