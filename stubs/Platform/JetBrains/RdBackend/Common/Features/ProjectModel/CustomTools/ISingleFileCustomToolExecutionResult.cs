// Stand-in for the vendor platform's ISingleFileCustomToolExecutionResult: what a run of a custom
// tool wrote and the errors it met.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools
{
  public interface ISingleFileCustomToolExecutionResult
  {
    IReadOnlyCollection<VirtualFileSystemPath> GeneratedFiles { get; }
    IReadOnlyCollection<string> Errors { get; }
  }
}
