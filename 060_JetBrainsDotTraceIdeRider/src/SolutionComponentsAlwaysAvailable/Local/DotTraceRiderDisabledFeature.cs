/*
 * Registers a solution component for the dotTrace feature that always reports its state as
 * unsupported and throws NotSupportedException when activation is requested. The zone marker makes
 * this namespace require the local-side zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.DotTrace.Api.Viewer;
using JetBrains.Common.Util.Shell.Remoting.Zones;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponentsAlwaysAvailable.Local
{
    [SolutionComponent(Instantiation.ProjectModelElement)]
    internal class DotTraceRiderDisabledFeature : IDotTraceFeature
    {
        public virtual DotTracePluginState State => DotTracePluginState.Unsupported;

        public void ActivateFeature(string paywallReason) => throw new System.NotSupportedException();
    }
    
    [ZoneMarker]
    public class ZoneMarker: IRequire<ILocalSideZone>
    {
    }
}
