// Stand-in for the vendor platform's activator of the test linker: once the code model's language
// zone runs, the links between tests and the code they test (and the create-test action) run.
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker
{
  [ZoneActivator]
  public class TestLinkerZoneActivator : IRequire<IPsiLanguageZone>, IActivate<ITestLinkerZone>
  {
  }
}
