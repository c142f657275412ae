/*
 * Enables the AI zone dynamically whenever the AIAssistantPlugin environment variable exists,
 * whatever its value. The activator itself requires the Rider feature environment zone.
 */
using System;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.MelbeTra.Feature.Services.AI;

namespace JetBrains.Rider.Backend.Env
{
  [ZoneActivator]
  [ZoneMarker]
  public class ArtificialIntelligenceZoneActivator : IActivateDynamic<IArtificialIntelligenceZone>, IRequire<IRiderFeatureEnvironmentZone>
  {
    public bool ActivatorEnabled()
    {
      return Environment.GetEnvironmentVariable("AIAssistantPlugin") != null;
    }
  }
}
