// Stand-in for the vendor platform's ISpellService: answers whether words are correct, and what to write instead.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JetBrains.MelbeTra.Features.ReSpeller.SpellEngine
{
  public interface ISpellService
  {
    Task<bool> IsCorrectAsync(string word);
    Task<IReadOnlyCollection<string>> SuggestAsync(string word);
    void ResetCache();
  }
}
