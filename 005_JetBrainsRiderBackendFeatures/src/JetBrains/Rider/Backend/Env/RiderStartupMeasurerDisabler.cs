/*
 * Shell component that, on construction, asks the startup measurer to stop recording and logs the
 * outcome by the sign of the returned code.
 */
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Rider.Backend.Product;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Env;

[ShellComponent(InstantiationEx.LegacyDefault)]
[ZoneMarker(typeof(IProductWithRiderBackendSharedEnvironmentZone))]
internal class RiderStartupMeasurerDisabler : IStartupActivity
{
    public RiderStartupMeasurerDisabler(ILogger logger)
    {
        var result = Utils.StartupMeasurer.TryStopRecording();
        // Negative means already disabled, zero means stopped now, and a positive value means
        // recording continues.
        if (result < 0)
            logger.Verbose("StartupMeasurer was already disabled. Skip");
        else if (result == 0)
            logger.Verbose("StartupMeasurer is disabled sucessfully");
        else
            logger.Verbose("StartupMeasurer is still active");
    }
}
