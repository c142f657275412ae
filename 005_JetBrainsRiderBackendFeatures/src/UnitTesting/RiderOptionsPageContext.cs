/*
 * Supplies, as a shell component, an options page context whose IsRider flag is always true.
 */
using JetBrains.Application;
using JetBrains.Application.UI.Options.OptionsDialog;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  [ShellComponent]
  public class RiderOptionsPageContext : OptionsPageContext
  {
    public override bool IsRider => true;
  }
}
