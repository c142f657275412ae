// Stand-in for the vendor platform's VsIntegrationShouldBeConfiguredMissingDetails: the details of a test
// that cannot run until the installation folder of the test tools is configured.
namespace JetBrains.MelbeTra.UnitTestFramework.Exploration.Artifacts
{
  public class VsIntegrationShouldBeConfiguredMissingDetails
  {
  }
}
