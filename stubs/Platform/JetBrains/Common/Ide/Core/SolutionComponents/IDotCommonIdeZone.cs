// Stand-in for the vendor platform's zone of the profilers' common IDE integration.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Common.Ide.Core.SolutionComponents
{
  [ZoneDefinition]
  public interface IDotCommonIdeZone : IZone
  {
  }
}
