// Stand-in for the vendor platform's IUnitTestingInitializationAwaiter: completes when the unit-test runner of the solution is ready.
using System.Threading.Tasks;

namespace JetBrains.MelbeTra.UnitTestFramework.Initialization
{
  public interface IUnitTestingInitializationAwaiter
  {
    Task WhenReady { get; }

    /// <summary>The same task, under the name that other callers use.</summary>
    Task Task => WhenReady;
  }
}
