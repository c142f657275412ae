// Stand-in for the vendor platform's ITestFrameworkGroup: a test framework that the create-test
// dialog offers, with where it comes from.
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog
{
  public interface ITestFrameworkGroup
  {
    string Name { get; }
    IProperty<string> Origin { get; }
  }
}
