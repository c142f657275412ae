/*
 * Marks components in this namespace to load only when the Rider feature, project model, DPA,
 * common IDE and Rider product environment zones are all active.
 */
using DPA.Core;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.Ide.Core.SolutionComponents;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Backend.Product;

namespace JetBrains.DPA.Ide.Rider.Monitoring.Options;

[ZoneMarker]
public class ZoneMarker : IRequire<IRiderFeatureZone>,
    IRequire<IProjectModelZone>,
    IRequire<IDpaZone>,
    IRequire<IDotCommonIdeZone>,
    IRequire<IRiderProductEnvironmentZone>
{
}
