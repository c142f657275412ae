// Stand-in for the vendor platform's CouplingHelper: the coupling computations of a diagram (the
// stand-in's computers run to their end when sent, so none is left running to stop).
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture
{
  public class CouplingHelper
  {
    public CouplingHelper(Lifetime lifetime, ISolution solution, IShellLocks locks)
    {
    }

    public void Stop()
    {
    }
  }
}
