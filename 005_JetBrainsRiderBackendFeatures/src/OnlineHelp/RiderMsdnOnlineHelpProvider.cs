/*
 * Registers the base online help provider as a shell component and adds no behavior of its own.
 */
using JetBrains.Application;
using JetBrains.MelbeTra.Feature.Services.OnlineHelp;

namespace JetBrains.Rider.Backend.Features.OnlineHelp
{
  [ShellComponent]
  public class RiderMsdnOnlineHelpProvider : MsdnOnlineHelpProvider
  {
    public RiderMsdnOnlineHelpProvider()
    {
    }
  }
}
