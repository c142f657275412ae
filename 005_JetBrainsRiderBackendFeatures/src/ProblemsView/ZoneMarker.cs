/*
 * Components in this namespace require the Rider feature zone to load.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.Rider.Backend.Features.ProblemsView;

[ZoneMarker]
public class ZoneMarker : IRequire<IRiderFeatureZone>;
