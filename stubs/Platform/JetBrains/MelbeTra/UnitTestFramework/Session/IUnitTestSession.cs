// Stand-in for the vendor platform's unit-test session: a set of tests that the IDE's unit-test
// runner shows and runs together.
namespace JetBrains.MelbeTra.UnitTestFramework.Session
{
  public interface IUnitTestSession
  {
  }
}
