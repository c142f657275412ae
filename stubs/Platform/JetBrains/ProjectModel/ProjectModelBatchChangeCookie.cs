// Stand-in for the vendor platform's ProjectModelBatchChangeCookie: groups the changes of the
// project model made until it is disposed (the stand-in project model tells of each transaction's
// changes at its end, so there is nothing more to group).
using System;
using JetBrains.Application.Progress;

namespace JetBrains.ProjectModel
{
  public sealed class ProjectModelBatchChangeCookie : IDisposable
  {
    public ProjectModelBatchChangeCookie(ISolution solution, SimpleTaskExecutor taskExecutor = null) { }

    public void Dispose() { }
  }
}
