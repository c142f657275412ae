// Stand-in for the vendor platform's IUnitTestLaunchOutputMessage: a message that a launch writes to its log.

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public interface IUnitTestLaunchOutputMessage
  {
  }
}
