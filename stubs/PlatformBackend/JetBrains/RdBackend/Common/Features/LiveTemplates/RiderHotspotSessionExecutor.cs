// Stand-in for the vendor platform's RiderHotspotSessionExecutor: runs the hotspot sessions of live templates in the IDE's editors (a host: none is run here).
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.LiveTemplates
{
  [SolutionComponent]
  public class RiderHotspotSessionExecutor
  {
  }
}
