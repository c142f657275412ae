/*
 * Declares that components in this namespace require the Rider model, project model and Rider
 * product environment zones.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Product;
using JetBrains.Rider.Model;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponentsAlwaysAvailable
{
    [ZoneMarker]
    public class ZoneMarker : IRequire<IRiderModelZone>, IRequire<IProjectModelZone>, IRequire<IRiderProductEnvironmentZone>
    {
    }
}
