// Stand-in for the vendor platform's IRuntimeDescriptor: the runtime that a test process runs on.
namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public interface IRuntimeDescriptor
  {
  }
}
