// Stand-in for the vendor platform's WordSpellCachedService: the spell service over a backend, which keeps the answers it
// got for each word until its cache is reset.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.SpellBackend.KnownBackends.CachedServices
{
  public class WordSpellCachedService : ISpellService
  {
    private readonly IWordSpellerBackend myBackend;
    private readonly ConcurrentDictionary<string, bool> myCorrect = new();
    private readonly ConcurrentDictionary<string, IReadOnlyCollection<string>> mySuggestions = new();

    public WordSpellCachedService(IWordSpellerBackend backend)
    {
      myBackend = backend;
    }

    public async Task<bool> IsCorrectAsync(string word)
    {
      if (myCorrect.TryGetValue(word, out var known))
        return known;
      var answers = await myBackend.QueryIsCorrectAsync(Lifetime.Eternal, new List<string> { word }).ConfigureAwait(false);
      // A backend that cannot tell takes every word as correct, and nothing is kept.
      if (answers == null || !answers.TryGetValue(word, out var correct))
        return true;
      return myCorrect[word] = correct;
    }

    public async Task<IReadOnlyCollection<string>> SuggestAsync(string word)
    {
      if (mySuggestions.TryGetValue(word, out var known))
        return known;
      return mySuggestions[word] = await myBackend.QueryWordSuggestionsAsync(word).ConfigureAwait(false);
    }

    public void ResetCache()
    {
      myCorrect.Clear();
      mySuggestions.Clear();
    }
  }
}
