/*
 * Reports the dotTrace plugin state as Enabled by overriding State from the disabled-feature base
 * class, and inherits everything else.
 */
using JetBrains.ProjectModel;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.DotTrace.Api.Viewer;
using JetBrains.DotTrace.Ide.Rider.SolutionComponentsAlwaysAvailable.Local;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
internal class DotTraceRiderLicensedFeature : DotTraceRiderDisabledFeature
{
  public override DotTracePluginState State => DotTracePluginState.Enabled;
}
