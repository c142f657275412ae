using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.MelbeTra.Psi;
using JetBrains.RiderFlow.Product;

namespace JetBrains.RiderFlow.Env
{
  /// <summary>
  /// Turns on the features of the game-engine plug-in's backend, and the languages of the code it
  /// edits, when its product runs.
  /// </summary>
  [ZoneActivator]
  [ZoneMarker(typeof(IRiderFlowProductEnvironmentZone))]
  public class RiderFlowZonesActivator : IActivate<IRiderFlowFeatureZone>, IActivate<IPsiLanguageZone>
  {
  }
}
