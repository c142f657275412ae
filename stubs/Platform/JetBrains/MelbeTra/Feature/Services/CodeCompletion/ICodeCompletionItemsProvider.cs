// Stand-in for the vendor platform's ICodeCompletionItemsProvider: a language's provider of completion
// items, which a session asks in each pass it supports, then lets change the collected items.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  public interface ICodeCompletionItemsProvider
  {
    EvaluationMode SupportedEvaluationMode { get; }
    bool AddLookupItems(ISpecificCodeCompletionContext context, IItemsCollector collector);
    void TransformItems(ISpecificCodeCompletionContext context, IItemsCollector collector);
  }
}
