// Stand-in for the vendor platform's IExternalCompletionProvider: a source of completion items outside
// the code model, which a session starts as it opens and takes the items of as they come.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.TextControl;

namespace JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine.Completion.ExternalProviders
{
  public interface IExternalCompletionProvider
  {
    Task<List<ILookupItem>> StartCalculatingItemsAsync(ITextControl textControl, CodeCompletionParameters parameters, Lifetime lifetime);
  }
}
