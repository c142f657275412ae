using DPA.Core;
using DPA.Core.Debugger.Launchers;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.Ide.Core.SolutionComponents;
using JetBrains.Rider.Backend.Product;
using JetBrains.Application.Environment;

namespace JetBrains.DPA.Ide.RiderActivator
{
  /// <summary>Turns the runtime analysis and its monitoring on in the IDE product, with the profilers' common IDE integration they stand on.</summary>
  [ZoneActivator]
  [ZoneMarker]
  public class DpaZonesActivator : IRequire<IRiderProductEnvironmentZone>,
    IActivate<IDpaZone>, IActivate<IDpaMonitoringZone>, IActivate<IDotCommonIdeZone>
  {
  }
}
