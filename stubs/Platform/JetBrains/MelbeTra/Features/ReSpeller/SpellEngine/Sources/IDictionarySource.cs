// Stand-in for the vendor platform's IDictionarySource: a source of the words that the spell checker takes as correct.
using System.Collections.Generic;
using JetBrains.Collections.Viewable;

namespace JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.Sources
{
  public interface IDictionarySource
  {
    IEnumerable<string> GetAllWords(string language);
    /// <summary>Fires for each word added to or removed from the source.</summary>
    ISource<SetEvent<string>> ContentUpdated { get; }
  }
}
