/*
 * Declares the zones this assembly's solution components need: the Rider feature and product
 * environment zones, the DPA zone and the common IDE zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.Ide.Core.SolutionComponents;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Backend.Product;

namespace JetBrains.DPA.Ide.Rider.SolutionComponents
{
    [ZoneMarker]
    public class ZoneMarker
        : IRequire<IRiderFeatureZone>, 
            IRequire<global::DPA.Core.IDpaZone>,
            IRequire<IDotCommonIdeZone>,
            IRequire<IRiderProductEnvironmentZone>
    {
    }
}
