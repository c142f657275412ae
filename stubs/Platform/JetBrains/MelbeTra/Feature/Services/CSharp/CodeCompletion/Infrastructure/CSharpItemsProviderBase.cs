// Stand-in for the vendor platform's CSharpItemsProviderBase: the base of C# completion providers.
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;

namespace JetBrains.MelbeTra.Feature.Services.CSharp.CodeCompletion.Infrastructure
{
  public abstract class CSharpItemsProviderBase<TContext> : ItemsProviderOfSpecificContext<TContext>
    where TContext : CSharpCodeCompletionContext
  {
  }
}
