// Stand-in for the vendor platform's IProjectModelAwaiter: waits until the solution's projects are loaded.
using System.Threading;
using System.Threading.Tasks;

namespace JetBrains.ProjectModel.Features
{
  public interface IProjectModelAwaiter
  {
    Task WaitForProjectModel(CancellationToken ct);
    Task WaitForProjectModel(IProject project, CancellationToken ct);
  }
}
