// Stand-in for the vendor platform's BuildPolicy: whether the projects of tests are built before a run.

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public enum BuildPolicy
  {
    ASK,
    ALWAYS,
    NEVER,
    CUSTOM
  }
}
