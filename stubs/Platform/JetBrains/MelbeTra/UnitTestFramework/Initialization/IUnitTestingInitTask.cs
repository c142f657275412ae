// Stand-in for the vendor platform's IUnitTestingInitTask: a piece of the unit-test runner's start
// that others wait for.
using System.Threading.Tasks;

namespace JetBrains.MelbeTra.UnitTestFramework.Initialization
{
  public interface IUnitTestingInitTask
  {
    Task Task { get; }
  }
}
