// Stand-in for the vendor platform's IExtractMethodNameSuggestionSupplier: a source of names for the
// method that an extract method refactoring creates.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings.NameSuggestions
{
  public interface IExtractMethodNameSuggestionSupplier
  {
    bool IsAvailable();

    IconId GetSuggestionIcon();

    Task<List<string>> GetSuggestionsAsync(Lifetime lifetime, ExtractMethodNameSuggestionContext context);
  }
}
