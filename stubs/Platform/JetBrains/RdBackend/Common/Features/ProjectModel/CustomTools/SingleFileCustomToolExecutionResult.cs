// Stand-in for the vendor platform's SingleFileCustomToolExecutionResult: the files a run of a
// custom tool wrote and the errors it met.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools
{
  public sealed class SingleFileCustomToolExecutionResult : ISingleFileCustomToolExecutionResult
  {
    public SingleFileCustomToolExecutionResult(IReadOnlyCollection<VirtualFileSystemPath> generatedFiles, IReadOnlyCollection<string> errors)
    {
      GeneratedFiles = generatedFiles;
      Errors = errors;
    }

    public IReadOnlyCollection<VirtualFileSystemPath> GeneratedFiles { get; }
    public IReadOnlyCollection<string> Errors { get; }
  }
}
