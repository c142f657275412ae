// Stand-in for the vendor platform's SpellServiceBackendStub: a spell engine of a solution that answers one word at a time.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.SpellBackend
{
  public abstract class SpellServiceBackendStub
  {
    public abstract Task<bool> IsCorrect(string word);
    public abstract Task<IReadOnlyCollection<string>> Suggestions(string word);
  }
}
