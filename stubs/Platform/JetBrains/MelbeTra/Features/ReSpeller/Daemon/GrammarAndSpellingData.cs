// Stand-in for the vendor platform's GrammarAndSpellingData: what the text extraction of a file found for the spell and grammar checkers.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Features.ReSpeller.Daemon
{
  public class GrammarAndSpellingData
  {
    public List<ISpellCheckerData> OrthographyDatum { get; } = new();
    public List<IGrammarCheckerData> GrammarDatum { get; } = new();
  }
}
