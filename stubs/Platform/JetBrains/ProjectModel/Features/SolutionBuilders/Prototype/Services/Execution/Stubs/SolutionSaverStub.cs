// Stand-in for the vendor platform's SolutionSaverStub: the base of a host's saver of the solution's documents.
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.Features.SolutionBuilders.Prototype.Services.Execution.Stubs
{
  public abstract class SolutionSaverStub : ISolutionSaver
  {
    public abstract Task Save(Lifetime lifetime);
  }
}
