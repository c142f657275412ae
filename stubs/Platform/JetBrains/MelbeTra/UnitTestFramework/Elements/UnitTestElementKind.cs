// Stand-in for the vendor platform's UnitTestElementKind: a test, or a group of tests.

namespace JetBrains.MelbeTra.UnitTestFramework.Elements
{
  public enum UnitTestElementKind
  {
    Unknown,
    Test,
    TestContainer
  }
}
