// Stand-in for the vendor platform's ShadowCopyOption: whether tests run from a copy of their
// assemblies.
namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public enum ShadowCopyOption
  {
    Disabled,
    Enabled
  }
}
