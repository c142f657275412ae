/*
 * Components in this namespace load only when the Rider feature zone is active.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.Rider.Backend.Features.Pencils;

[ZoneMarker]
public class ZoneMarker : IRequire<IRiderFeatureZone>;
