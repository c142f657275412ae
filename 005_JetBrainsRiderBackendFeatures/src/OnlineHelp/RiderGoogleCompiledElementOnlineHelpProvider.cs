/*
 * Registers the inherited compiled-element online help behavior as a shell component, unchanged.
 */
using JetBrains.Application;
using JetBrains.MelbeTra.Feature.Services.OnlineHelp;

namespace JetBrains.Rider.Backend.Features.OnlineHelp
{
  [ShellComponent]
  public class RiderGoogleCompiledElementOnlineHelpProvider : GoogleCompiledElementOnlineHelpProvider
  {
  }
}
