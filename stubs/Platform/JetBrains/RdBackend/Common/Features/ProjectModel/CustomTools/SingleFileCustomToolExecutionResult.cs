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

    /// <summary>A run that wrote the files; the action (adding them to the project, say) runs once they are written.</summary>
    public SingleFileCustomToolExecutionResult(IReadOnlyCollection<VirtualFileSystemPath> generatedFiles, IReadOnlyCollection<string> errors, System.Action afterWrite)
      : this(generatedFiles, errors)
    {
      afterWrite?.Invoke();
    }

    /// <summary>The tool did not run (it does not take the file).</summary>
    public static readonly SingleFileCustomToolExecutionResult NotExecuted =
      new SingleFileCustomToolExecutionResult(new VirtualFileSystemPath[0], new string[0]);

    public IReadOnlyCollection<VirtualFileSystemPath> GeneratedFiles { get; }
    public IReadOnlyCollection<string> Errors { get; }
  }
}
