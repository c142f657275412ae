// Stand-in for the vendor platform's ICodeCompletionSession: a completion at a caret that takes the AI assistant's answer.
namespace JetBrains.MelbeTra.Feature.Services.AI.CodeCompletion
{
  public interface ICodeCompletionSession
  {
    /// <summary>Takes the code of the answer, given in a fenced block.</summary>
    CompletionResult TrySetResponse(string response);

    /// <summary>The code to insert at the caret, once an answer was taken.</summary>
    string TextToInsert { get; }
  }
}
