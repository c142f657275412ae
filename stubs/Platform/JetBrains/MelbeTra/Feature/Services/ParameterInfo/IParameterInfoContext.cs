// Stand-in for the vendor platform's IParameterInfoContext: the candidates of an invocation whose
// parameter information an editor shows, at the invocation's range (a language's code model gives it).
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public interface IParameterInfoContext
  {
    ICandidate[] Candidates { get; }
    string[] NamedArguments { get; }
    DocumentRange Range { get; }

    /// <summary>The index of the candidate's parameter that the caret's argument matches.</summary>
    int GetArgument(ICandidate candidate);
  }
}
