/*
 * Declares that this namespace's components need the Rider model and project model zones.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.Common.ProcessAttach
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IRiderModelZone>
    , IRequire<IProjectModelZone>
  {
  }
}
