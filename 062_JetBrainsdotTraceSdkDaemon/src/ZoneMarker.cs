/*
 * Declares the zones this assembly requires: the daemon environment, local side, dotTrace SDK and
 * core, viewer opener and Rider model. Its components load only when all of these zones are
 * active.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.DotTrace.Sdk;
using JetBrains.Common.Util.Shell;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.dotTrace.SdkDaemon.Descriptors;
using JetBrains.Rider.Model;

namespace JetBrains.dotTrace.SdkDaemon
{
    [ZoneMarker]
    public class ZoneMarker :
        IRequire<IDotTraceSdkDaemonEnvZone>,
        IRequire<ILocalSideZone>,
        IRequire<IDotTraceSdkZone>,
        IRequire<IDotTraceZone>,
        IRequire<IViewerOpenerZone>,
        IRequire<IRiderModelZone>
    {
    }
}
