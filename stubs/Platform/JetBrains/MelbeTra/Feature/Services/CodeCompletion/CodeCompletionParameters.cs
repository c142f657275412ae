// Stand-in for the vendor platform's CodeCompletionParameters: what a completion session is asked with.
using JetBrains.Application.DataContext;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  public class CodeCompletionParameters
  {
    public CodeCompletionParameters(EvaluationMode evaluationMode, IDataContext additionalDataContext)
    {
      EvaluationMode = evaluationMode;
      AdditionalDataContext = additionalDataContext;
    }

    public EvaluationMode EvaluationMode { get; }
    /// <summary>The data that the session's starters put for its providers.</summary>
    public IDataContext AdditionalDataContext { get; }
  }
}
