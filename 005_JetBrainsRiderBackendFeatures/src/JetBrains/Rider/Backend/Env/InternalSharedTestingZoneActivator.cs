/*
 * Activates the internal shared testing zone only in unit test mode. By overriding
 * ActivatorsEnabled, it also switches off every base-class zone activation and deactivation
 * outside that mode.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Application.Hosting;

namespace JetBrains.Rider.Backend.Env;

[ZoneActivator]
[ZoneMarker]
public class InternalSharedTestingZoneActivator : RiderBackendFeatureZoneActivatorBase,
    IActivateDynamic<IInternalSharedTestingZone>,
    IRequire<IRiderBackendSharedFeatureEnvironmentZone>
{
    private readonly bool myIsUnitTests;

    public InternalSharedTestingZoneActivator(IProductCommandLine commandLine) : base(commandLine)
    {
        // A null command line counts as not being in unit test mode.
        myIsUnitTests = commandLine is not null && commandLine.IsUnitTestsMode();
    }

    public override bool ActivatorsEnabled => myIsUnitTests;

    bool IActivateDynamic<IInternalSharedTestingZone>.ActivatorEnabled() => myIsUnitTests;
}
