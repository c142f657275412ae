// Stand-in for the vendor platform's ISolutionProcessStartInfoPatcher: adjusts how a process of the solution starts (its runtime, environment),
// a program of the product among them.
namespace JetBrains.Application.Processes
{
  public interface ISolutionProcessStartInfoPatcher : IProcessStartInfoPatcher
  {
  }
}
