// Stand-in for the vendor platform's UnitTestingPreconditionProvider: named by the run markers'
// template providers as the default they fall back to; the stand-in's container never falls back
// (see SolutionComponentDefaultImplementationAttribute), so it has no members.
namespace JetBrains.MelbeTra.Features.Running
{
  public sealed class UnitTestingPreconditionProvider
  {
  }
}
