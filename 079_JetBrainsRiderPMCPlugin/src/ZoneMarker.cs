/*
 * Marks the plugin's components as requiring the NuGet search, Rider backend feature and Rider
 * backend product zones.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ProjectModel.NuGet.Searching;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Backend.Product;

namespace JetBrains.Rider.PMC.Plugin;

[ZoneMarker]
public class ZoneMarker : IRequire<INuGetSearchZone>, IRequire<IRiderBackendFeatureZone>,
  IRequire<IProductWithRiderBackendEnvironmentZone>;
