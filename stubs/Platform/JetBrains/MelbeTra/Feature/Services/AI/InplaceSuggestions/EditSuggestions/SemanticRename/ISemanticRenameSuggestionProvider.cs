// Stand-in for the vendor platform's ISemanticRenameSuggestionProvider: asks the assistant for new
// names of a variable whose initializer the user changed.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.SemanticRename
{
  public interface ISemanticRenameSuggestionProvider
  {
    Task<IList<string>> GetSuggestionsAsync(Lifetime lifetime, SemanticRenameState context);
  }
}
