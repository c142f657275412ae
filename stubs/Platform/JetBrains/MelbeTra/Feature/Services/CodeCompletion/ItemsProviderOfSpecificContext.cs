// Stand-in for the vendor platform's ItemsProviderOfSpecificContext: a provider of completion items for
// one language's context; it adds items only in the passes it supports and where it is available.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  public abstract class ItemsProviderOfSpecificContext<TContext> : ICodeCompletionItemsProvider
    where TContext : class, ISpecificCodeCompletionContext
  {
    public virtual EvaluationMode SupportedEvaluationMode => EvaluationMode.Light;

    protected virtual bool IsAvailable(TContext context) => true;
    protected abstract bool AddLookupItems(TContext context, IItemsCollector collector);
    protected virtual void TransformItems(TContext context, IItemsCollector collector) { }

    bool ICodeCompletionItemsProvider.AddLookupItems(ISpecificCodeCompletionContext context, IItemsCollector collector) =>
      context is TContext specific && (SupportedEvaluationMode & specific.BasicContext.Parameters.EvaluationMode) != 0 &&
      IsAvailable(specific) && AddLookupItems(specific, collector);

    void ICodeCompletionItemsProvider.TransformItems(ISpecificCodeCompletionContext context, IItemsCollector collector)
    {
      if (context is TContext specific) TransformItems(specific, collector);
    }
  }
}
