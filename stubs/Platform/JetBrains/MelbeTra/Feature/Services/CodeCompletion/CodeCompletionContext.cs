// Stand-in for the vendor platform's CodeCompletionContext: a completion session's solution and parameters.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  public class CodeCompletionContext
  {
    public CodeCompletionContext(ISolution solution, CodeCompletionParameters parameters)
    {
      Solution = solution;
      Parameters = parameters;
    }

    public ISolution Solution { get; }
    public CodeCompletionParameters Parameters { get; }
  }
}
