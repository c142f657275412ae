// Stand-in for the vendor platform's CompletionInvocationEventType: what asked the AI assistant to complete code.
namespace JetBrains.MelbeTra.Feature.Services.AI.CodeCompletion
{
  public enum CompletionInvocationEventType
  {
    DirectlyInInvoke,
    BackgroundOnCaretMove,
    CheckAndFormat
  }
}
