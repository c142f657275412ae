/*
 * Marks this namespace's components as requiring both the DPA zone and the project model zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;

namespace DPA.Core.ShellComponents.DPA
{
  [ZoneMarker]
  public class ZoneMarker :
    IRequire<IDpaZone>,
    IRequire<JetBrains.ProjectModel.IProjectModelZone>
  {
  }
}
