// Stand-in for the vendor platform's ICommentChangeSuggestionProvider: asks the assistant how the
// comments of an edited piece of code change with it.
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.CommentChange
{
  public interface ICommentChangeSuggestionProvider
  {
    Task<CommentChangeSuggestion> GetSuggestionsAsync(Lifetime lifetime, CommentChangeSuggestionContext context);
  }
}
