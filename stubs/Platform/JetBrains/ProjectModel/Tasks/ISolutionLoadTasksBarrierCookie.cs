// Stand-in for the vendor platform's ISolutionLoadTasksBarrierCookie: holds solution loading at a
// stage until it is disposed.
using System;

namespace JetBrains.ProjectModel.Tasks
{
  public interface ISolutionLoadTasksBarrierCookie : IDisposable
  {
  }
}
