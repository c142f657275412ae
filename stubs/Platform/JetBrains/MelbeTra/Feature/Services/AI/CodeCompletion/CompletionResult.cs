// Stand-in for the vendor platform's CompletionResult: what a completion session made of the assistant's answer.
namespace JetBrains.MelbeTra.Feature.Services.AI.CodeCompletion
{
  public enum CompletionResult
  {
    Success,
    NothingToInsert,
    Failed
  }
}
