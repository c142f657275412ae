// Stand-in for the vendor platform's IIntegrationTestTargetsDiscovery: the targets (platforms) that integration tests run on, which a product with such tests discovers.
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.Execution;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  public interface IIntegrationTestTargetsDiscovery
  {
    IProperty<bool> IsUiEnabled { get; }
    IProperty<IntegrationTestUserDefaults> UserDefaults { get; }
  }

  public sealed class IntegrationTestUserDefaults
  {
    public IntegrationTestUserDefaults(PlatformType? platformType, int timeout)
    {
      PlatformType = platformType;
      Timeout = timeout;
    }

    public PlatformType? PlatformType { get; }
    public int Timeout { get; }
    public IntegrationTestUserDefaults WithPlatformType(PlatformType? platformType) => new IntegrationTestUserDefaults(platformType, Timeout);
    public IntegrationTestUserDefaults WithTimeout(int timeout) => new IntegrationTestUserDefaults(PlatformType, timeout);
  }
}
