// Stand-in for the vendor platform's activator of the analyzer worker's support: once the code
// model's language zone runs, the backend supports the analyzer worker (its program is the IDE's to start).
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Roslyn.Host
{
  [ZoneActivator]
  public class RoslynHostSupportZoneActivator : IRequire<IPsiLanguageZone>, IActivate<IRoslynHostSupportZone>
  {
  }
}
