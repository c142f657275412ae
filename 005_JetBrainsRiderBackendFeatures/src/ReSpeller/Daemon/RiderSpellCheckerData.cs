/*
 * Holds the word ranges, tree node and checking context for a spell-check target, fixed at
 * construction and exposed through IRiderSpellCheckerData.
 */
using System.Collections.Generic;
using JetBrains.MelbeTra.Features.ReSpeller.Daemon;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Daemon
{
  public class RiderSpellCheckerData : IRiderSpellCheckerData
  {
    public RiderSpellCheckerData(List<RdTextRange> wordsRanges, ITreeNode node, CheckingContext checkingContext)
    {
      WordsRanges = wordsRanges;
      Node = node;
      Context = checkingContext;
    }

    public List<RdTextRange> WordsRanges { get; }
    public CheckingContext Context { get; }
    public ITreeNode Node { get; }
  }
}
