// Stand-in for the vendor platform's ISolutionSaver: saves the solution's documents before a build.
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.Features.SolutionBuilders.Prototype.Services.Execution
{
  public interface ISolutionSaver
  {
    Task Save(Lifetime lifetime);
  }
}
