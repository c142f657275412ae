/*
 * Places this assembly's components under the host core feature zone requirement.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.RdBackend.Common.Env;

namespace Rider.Sqlproj.Host;

[ZoneMarker]
public class ZoneMarker : IRequire<IMelbeTraHostCoreFeatureZone>;
