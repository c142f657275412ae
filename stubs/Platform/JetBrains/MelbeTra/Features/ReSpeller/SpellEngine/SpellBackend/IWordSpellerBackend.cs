// Stand-in for the vendor platform's IWordSpellerBackend: the backend that answers the spell service's questions of words.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.SpellBackend
{
  public interface IWordSpellerBackend
  {
    Task<IReadOnlyCollection<string>> QueryWordSuggestionsAsync(string word);
    /// <summary>Whether each word is correct; null when the backend cannot tell.</summary>
    Task<Dictionary<string, bool>> QueryIsCorrectAsync(Lifetime lifetime, List<string> words);
  }
}
